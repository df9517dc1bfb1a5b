// Stand-in for NGUI 2.x UISprite: a sprite of an atlas by name, with the fill settings that UIFilledSprite uses.
public class UISprite : UIWidget
{
    public enum FillDirection
    {
        Horizontal,
    }

    public UIAtlas atlas { get; set; }

    public string spriteName { get; set; }

    public FillDirection fillDirection { get; set; }

    // Part of the sprite drawn, 0..1 (kept in that range, as NGUI does).
    private float _fillAmount = 1f;

    public float fillAmount
    {
        get { return _fillAmount; }
        set { _fillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }
}
