/*
 * Wrapper of an "(Input)" element: the text typed into an NGUI input field.
 */
using UnityEngine;

public class CInput : CElementBase
{
    public CInput(CPanel parentPanel, GameObject elementObj)
        : base(parentPanel, elementObj)
    {
    }

    public UIInput MyInput
    {
        get { return m_elementObj != null ? m_elementObj.GetComponent<UIInput>() : null; }
    }

    /// <summary>
    /// The widget for this element is the UISprite on its own object, not the UIInput; it is null
    /// when the element object is gone or has no sprite.
    /// </summary>
    protected override UIWidget Widget
    {
        get { return m_elementObj != null ? m_elementObj.GetComponent<UISprite>() : null; }
    }

    public string Text
    {
        get
        {
            UIInput input = MyInput;
            // Never returns null: a missing object, a missing UIInput or a null value all read as
            // an empty string.
            return input != null && input.value != null ? input.value : string.Empty;
        }
        set
        {
            UIInput input = MyInput;
            // With no UIInput the new text is dropped without error.
            if (input != null)
            {
                input.value = value;
            }
        }
    }
}
