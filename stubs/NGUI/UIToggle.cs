// Stand-in for NGUI's UIToggle: a checkbox or radio button; a click flips its value, toggles of one group switch each other off, and onChange runs on every change.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
    /// <summary>
    /// Every enabled toggle.
    /// </summary>
    public static List<UIToggle> list = new List<UIToggle>();

    /// <summary>
    /// The toggle whose onChange delegates are running.
    /// </summary>
    public static UIToggle current;

    /// <summary>
    /// Toggles with the same non-zero group act as radio buttons.
    /// </summary>
    public int group = 0;

    /// <summary>
    /// The check mark: shown (alpha 1) while on, hidden (alpha 0) while off.
    /// </summary>
    public UIWidget activeSprite;
    public bool startsActive = false;
    public bool instantTween = false;

    /// <summary>
    /// Lets a grouped toggle be switched off with none of its group on.
    /// </summary>
    public bool optionCanBeNone = false;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    private bool mIsActive = true;
    private bool mStarted = false;

    /// <summary>
    /// On or off. Before Start this sets the starting state. A grouped toggle can't be switched off
    /// directly unless optionCanBeNone is set.
    /// </summary>
    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted)
            {
                startsActive = value;
            }
            else if (group == 0 || value || optionCanBeNone)
            {
                Set(value);
            }
        }
    }

    protected virtual void OnEnable()
    {
        if (!list.Contains(this))
        {
            list.Add(this);
        }
    }

    protected virtual void OnDisable()
    {
        list.Remove(this);
    }

    public void Start()
    {
        if (mStarted)
        {
            return;
        }
        mIsActive = !startsActive;
        mStarted = true;
        bool instant = instantTween;
        instantTween = true;
        Set(startsActive);
        instantTween = instant;
    }

    protected virtual void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
    }

    /// <summary>
    /// Switches the toggle, switching off the others of its group when it goes on, and runs
    /// onChange when the value changed.
    /// </summary>
    public void Set(bool state)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            if (activeSprite != null)
            {
                activeSprite.alpha = state ? 1f : 0f;
            }
            return;
        }
        if (mIsActive == state)
        {
            return;
        }

        if (group != 0 && state)
        {
            for (int i = 0; i < list.Count;)
            {
                UIToggle cb = list[i];
                if (cb != this && cb.group == group)
                {
                    cb.Set(false);
                }
                if (list.Count != 0 && i < list.Count && list[i] == cb)
                {
                    i++;
                }
            }
        }

        mIsActive = state;

        if (activeSprite != null)
        {
            if (instantTween || !NGUITools.GetActive(this))
            {
                activeSprite.alpha = state ? 1f : 0f;
            }
            else
            {
                TweenAlpha.Begin(activeSprite.gameObject, 0.15f, state ? 1f : 0f);
            }
        }

        if (current == null)
        {
            UIToggle tog = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = tog;
        }
    }
}
