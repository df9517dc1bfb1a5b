// Stand-in for NGUI 2.x UIPanel: the component that groups widgets under it for drawing (nothing is drawn here).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
