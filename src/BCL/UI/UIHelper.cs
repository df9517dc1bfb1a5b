using UnityEngine;

public delegate void UiButtonHandler();

public delegate void UIInputCompleteDelegate(UIInput input);

public static class UIHelper
{
    // Registering again on the same button replaces the earlier handler
    public static void RegisterUIButtonHandler(GameObject button, GameObject target, UiButtonHandler handler, UIButtonMessage.Trigger trigger = UIButtonMessage.Trigger.OnClick)
    {
        UIButtonHandlerComponent handlerComponent = button.GetComponent<UIButtonHandlerComponent>();
        if (handlerComponent == null)
        {
            handlerComponent = button.AddComponent<UIButtonHandlerComponent>();
        }

        handlerComponent.SetHandler(handler, trigger);
    }

    public static void RegisterUIButtonHandler(Component button, GameObject target, UiButtonHandler handler, UIButtonMessage.Trigger trigger = UIButtonMessage.Trigger.OnClick)
    {
        RegisterUIButtonHandler(button.gameObject, target, handler, trigger);
    }

    public static void SetUiLabelText(UILabel label, string text)
    {
        label.text = text;
    }

    public static void SetUiLabelText(UIInput input, string text)
    {
        input.text = text;
    }

    public static void SetUiSprite(UISprite sprite, string spriteName)
    {
        sprite.spriteName = spriteName;
    }

    public static void SetUiInputSelected(UIInput input, bool selected)
    {
        input.selected = selected;
    }
}
