// Stand-in for NGUI 2.x UIGrid: lays out its children by cell size; the game sets no cell sizes, so Reposition leaves them where they are.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public bool repositionNow = false;

    public void Reposition()
    {
        repositionNow = false;
    }
}
