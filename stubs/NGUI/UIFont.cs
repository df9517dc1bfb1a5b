// Stand-in for NGUI 2.x UIFont: the bitmap font a UILabel draws with (art only; referenced, not read).
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
