// Stand-in for NGUI's UIInput: a text field that keeps its value, shows it (or its default text) on its label and runs onChange / onSubmit. No keyboard input arrives here.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum InputType
    {
        Standard,
        AutoCorrect,
        Password,
    }

    public enum Validation
    {
        None,
        Integer,
        Float,
        Alphanumeric,
        Username,
        Name,
    }

    public enum KeyboardType
    {
        Default,
        ASCIICapable,
        NumbersAndPunctuation,
        URL,
        NumberPad,
        PhonePad,
        NamePhonePad,
        EmailAddress,
    }

    /// <summary>
    /// The field whose onSubmit / onChange delegates are running.
    /// </summary>
    public static UIInput current;

    /// <summary>
    /// The field that has the focus.
    /// </summary>
    public static UIInput selection;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public KeyboardType keyboardType = KeyboardType.Default;
    public bool hideInput = false;
    public Validation validation = Validation.None;

    /// <summary>
    /// Longest value allowed; 0 means no limit.
    /// </summary>
    public int characterLimit = 0;
    public Color activeTextColor = Color.white;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    protected string mValue = string.Empty;
    protected string mDefaultText = string.Empty;
    protected Color mDefaultColor = Color.white;
    protected bool mDoInit = true;

    /// <summary>
    /// The text shown while the value is empty: the label's text when the field starts.
    /// </summary>
    public string defaultText
    {
        get
        {
            Init();
            return mDefaultText;
        }
        set
        {
            Init();
            mDefaultText = value;
            UpdateLabel();
        }
    }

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

    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (value)
            {
                selection = this;
                UICamera.selectedObject = gameObject;
            }
            else if (selection == this)
            {
                selection = null;
                if (UICamera.selectedObject == gameObject)
                {
                    UICamera.selectedObject = null;
                }
            }
        }
    }

    protected void Init()
    {
        if (mDoInit && label != null)
        {
            mDoInit = false;
            mDefaultText = label.text;
            mDefaultColor = label.color;
        }
    }

    protected virtual void Start()
    {
        Init();
        UpdateLabel();
    }

    /// <summary>
    /// Runs onSubmit, as the return key would.
    /// </summary>
    public void Submit()
    {
        if (NGUITools.GetActive(this))
        {
            current = this;
            EventDelegate.Execute(onSubmit);
            current = null;
        }
    }

    public void RemoveFocus()
    {
        isSelected = false;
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
            label.color = mDefaultColor;
        }
        else
        {
            label.text = inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
            label.color = activeTextColor;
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
