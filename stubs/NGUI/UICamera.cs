// Stand-in for NGUI 2.x UICamera: turns touches on UI objects into NGUI event messages (OnPress, OnClick).
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // Layers whose objects receive events from this camera.
    public LayerMask eventReceiverMask = -1;

    // One tap on go, as UICamera sends it: OnPress(true), OnPress(false), then OnClick.
    // Each message goes only while go is still active, since a handler may close the object it sits on.
    // The pointer (Input.mousePosition) is put where the first camera shows go, as a real touch there would.
    // (Used by the host and the tests in place of a real touch.)
    public static void Tap(GameObject go)
    {
        Camera[] cameras = Camera.allCameras;
        if (go != null && cameras.Length > 0)
        {
            Input.PointAt(cameras[0].WorldToScreenPoint(go.transform.position));
        }
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        }
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        }
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }
}
