// Stand-in for NGUI 2.x UIGrid: lays out its active children as NGUI does with its default settings (the game sets
// none): one line along x, a cell of 200 each, on Reposition or on the next Update after repositionNow.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public bool repositionNow = false;

    void Update()
    {
        if (repositionNow)
        {
            Reposition();
        }
    }

    public void Reposition()
    {
        repositionNow = false;
        int index = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                child.localPosition = new Vector3(200f * index, 0f, child.localPosition.z);
                index++;
            }
        }
    }
}
