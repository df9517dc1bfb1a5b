// Stand-in for NGUI 2.x UITexture: a widget that draws one texture through its material.
using UnityEngine;

public class UITexture : UIWidget
{
    private Material _material;

    // The material the scene gives the widget is missing art here, so a blank one stands in until one is set.
    public Material material
    {
        get
        {
            if (_material == null)
            {
                _material = new Material();
            }
            return _material;
        }
        set { _material = value; }
    }

    public Texture mainTexture
    {
        get { return material.mainTexture; }
        set { material.mainTexture = value; }
    }

    // A texture widget's pixel size is its texture's size.
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        Texture texture = mainTexture;
        if (texture != null)
        {
            transform.localScale = new Vector3(texture.width, texture.height, 1f);
        }
    }
}
