// Stand-in for NGUI 2.x UILabel: holds its text, font and outline/shadow effect settings.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Outline,
    }

    private string _text = string.Empty;

    public string text
    {
        get { return _text; }
        set { _text = value ?? string.Empty; }
    }

    public UIFont font { get; set; }

    public Effect effectStyle { get; set; }

    public Color effectColor { get; set; } = Color.black;

    public Vector2 effectDistance { get; set; } = Vector2.one;
}
