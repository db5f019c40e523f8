/*
 * Called when a button of the pop-up frame (PopFrameMediator) is clicked; gets which one.
 */
public delegate void ButtonClickCallBack(PopFrameMediator.ClickType clickType);
