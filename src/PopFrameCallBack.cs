/*
 * Called when the single-button pop-up frame (PopFrameMediator) is confirmed.
 */
public delegate void PopFrameCallBack();
