/*
 * Called when a button (CButton) is clicked; gets the clicked button.
 */
public delegate void ClickDelegate(CButton button);
