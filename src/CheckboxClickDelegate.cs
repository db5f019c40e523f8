/*
 * Called when a checkbox (CCheckbox) is clicked; gets the clicked checkbox.
 */
public delegate void CheckboxClickDelegate(CCheckbox checkbox);
