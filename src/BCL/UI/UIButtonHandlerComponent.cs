using UnityEngine;

// Receives the OnClick / OnPress that NGUI's UICamera sends to the button and runs the registered handler
public class UIButtonHandlerComponent : MonoBehaviour
{
    private UiButtonHandler _handler;
    private UIButtonMessage.Trigger _trigger = UIButtonMessage.Trigger.OnClick;

    public void SetHandler(UiButtonHandler handler, UIButtonMessage.Trigger trigger)
    {
        _handler = handler;
        _trigger = trigger;
    }

    void OnClick()
    {
        if (_trigger == UIButtonMessage.Trigger.OnClick && _handler != null)
        {
            _handler();
        }
    }

    void OnPress(bool isPressed)
    {
        if (isPressed && _trigger == UIButtonMessage.Trigger.OnPress && _handler != null)
        {
            _handler();
        }
    }
}
