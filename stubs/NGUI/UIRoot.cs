// Stand-in for NGUI 2.x UIRoot: the top of a UI tree; holds its scaling settings.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public bool automatic = true;

    public int manualHeight = 720;
}
