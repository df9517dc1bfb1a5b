// Stand-in for NGUI 2.x UIImageButton: a button that shows its sprite names on its target sprite.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
    public UISprite target;

    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    void Awake()
    {
        if (target == null)
        {
            target = GetComponentInChildren<UISprite>();
        }
    }

    // Public in this project's NGUI copy: the game calls it after changing the sprite names.
    public void UpdateImage()
    {
        if (target != null)
        {
            target.spriteName = normalSprite;
            target.MakePixelPerfect();
        }
    }
}
