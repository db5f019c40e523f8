/*
 * Called once a screen's panel has been loaded and opened (BaseMediator.Open).
 */
public delegate void LoadUICallback();
