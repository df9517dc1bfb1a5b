// Stand-in for NGUI 2.x UIDraggablePanel: a scrollable panel; the game only turns it on and off (enabled).
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
}
