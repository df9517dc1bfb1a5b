// Stand-in for NGUI 2.x UIWidget (base of sprites, labels and textures): holds color, alpha, depth and pivot.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        Center,
        Left,
        Right,
    }

    private Color _color = Color.white;

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    // The widget's alpha is the alpha of its color, as in NGUI.
    public float alpha
    {
        get { return _color.a; }
        set { _color.a = value; }
    }

    public int depth { get; set; }

    public Pivot pivot { get; set; } = Pivot.Center;

    // Puts the widget on whole pixels. Widgets that know their pixel size also set their scale to it.
    public virtual void MakePixelPerfect()
    {
        Vector3 position = transform.localPosition;
        position.x = Mathf.Round(position.x);
        position.y = Mathf.Round(position.y);
        transform.localPosition = position;
    }
}
