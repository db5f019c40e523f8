/*
 * Called when a checkbox (CCheckbox) is pressed and when it is released (pressed false).
 */
public delegate void CheckboxDurationPressDelegate(CCheckbox checkbox, bool pressed);
