// Stand-in for NGUI 2.x NGUITools: helpers to add widgets and colliders, and to destroy objects.
using UnityEngine;

public static class NGUITools
{
    // Adds a new child object under parent (same layer) holding a widget of type T.
    public static T AddWidget<T>(GameObject parent) where T : UIWidget
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.layer = parent.layer;
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go.AddComponent<T>();
    }

    // Gives go a box collider around its widget. A NGUI 2.x widget is a unit quad placed by its pivot
    // and sized by the transform's scale, so in local space the box is 1 x 1.
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box == null)
        {
            box = go.AddComponent<BoxCollider>();
        }

        float centerX = 0f;
        UIWidget widget = go.GetComponent<UIWidget>();
        if (widget != null && widget.pivot == UIWidget.Pivot.Left)
        {
            centerX = 0.5f;
        }
        else if (widget != null && widget.pivot == UIWidget.Pivot.Right)
        {
            centerX = -0.5f;
        }
        box.center = new Vector3(centerX, 0f, 0f);
        box.size = new Vector3(1f, 1f, 0f);
        return box;
    }

    public static void Destroy(Object obj)
    {
        if (obj != null)
        {
            Object.Destroy(obj);
        }
    }
}
