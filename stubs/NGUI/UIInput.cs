// Stand-in for NGUI 2.x UIInput: a text input field; holds its text and whether it has the keyboard focus.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    private string _text = string.Empty;

    public string text
    {
        get { return _text; }
        set { _text = value ?? string.Empty; }
    }

    public bool selected { get; set; }
}
