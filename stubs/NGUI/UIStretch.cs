// Stand-in for NGUI 2.x UIStretch: holds the size relative to the screen that the object is stretched to.
using UnityEngine;

public class UIStretch : MonoBehaviour
{
    public Vector2 relativeSize = Vector2.one;
}
