/*
 * Called when a checkbox (CCheckbox) is checked or unchecked; gets the checkbox and its new state.
 */
public delegate void OnCheckBoxStateChange(CCheckbox checkbox, bool state);
