// Stand-in for NGUI 2.x UIButtonMessage: on its trigger (click, or press down) sends functionName to target.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnPress,
    }

    public GameObject target;

    public string functionName;

    public Trigger trigger = Trigger.OnClick;

    // NGUI event messages, sent to this object by UICamera.
    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            Send();
        }
    }

    void OnPress(bool isPressed)
    {
        if (enabled && isPressed && trigger == Trigger.OnPress)
        {
            Send();
        }
    }

    private void Send()
    {
        if (string.IsNullOrEmpty(functionName))
        {
            return;
        }
        GameObject receiver = target != null ? target : gameObject;
        receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
