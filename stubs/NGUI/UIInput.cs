// Stand-in for NGUI's UIInput: a text field that keeps its value, shows it (or its default text) on its label and runs onChange / onSubmit. No keyboard input arrives here.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum InputType
    {
        Standard,
        Password,
    }

    /// <summary>
    /// The field whose onSubmit / onChange delegates are running.
    /// </summary>
    public static UIInput current;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    protected string mValue = string.Empty;
    protected string mDefaultText = string.Empty;
    protected bool mDoInit = true;

    public string value
    {
        get
        {
            Init();
            return mValue;
        }
        set
        {
            Init();
            string v = value ?? string.Empty;
            if (mValue != v)
            {
                mValue = v;
                UpdateLabel();
                ExecuteOnChange();
            }
        }
    }

    protected void Init()
    {
        if (mDoInit && label != null)
        {
            mDoInit = false;
            mDefaultText = label.text;
        }
    }

    protected virtual void Start()
    {
        Init();
        UpdateLabel();
    }

    /// <summary>
    /// Shows the value on the label (as stars for a password), or the default text while empty.
    /// </summary>
    public void UpdateLabel()
    {
        if (label == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(mValue))
        {
            label.text = mDefaultText;
        }
        else
        {
            label.text = inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
        }
    }

    protected void ExecuteOnChange()
    {
        if (current == null && EventDelegate.IsValid(onChange))
        {
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
}
