// Stand-in for NGUI 2.x UIAnchor: holds the camera its children are anchored to.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public Camera uiCamera;
}
