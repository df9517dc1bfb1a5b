// Stand-in for NGUI 2.x SpringPanel: when enabled, moves its panel to target, then turns itself off.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;

    void Update()
    {
        transform.localPosition = target;
        enabled = false;
    }
}
