using UnityEngine;

public class GroundBlock
{
    // "L" left edge, "R" right edge, "M" middle, "S" single block
    public string Type { get; set; }
    public float X { get; set; }
    public float Y { get; set; }
    // key of the road material, 1..Const.GoundTextureCount
    public int TextureNo { get; set; }

    public GameObject GroundObject { get; set; }
    public GameObject WarningSign { get; set; }

    // Destroys the created objects; the data stays, so the block can be given a new object.
    public void Destroy()
    {
        if (GroundObject != null)
        {
            Object.Destroy(GroundObject);
            GroundObject = null;
        }

        if (WarningSign != null)
        {
            Object.Destroy(WarningSign);
            WarningSign = null;
        }
    }
}
