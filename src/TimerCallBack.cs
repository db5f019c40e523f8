/*
 * Callback a timer runs when it expires, with the arguments given when it was set.
 */
public delegate void TimerCallBack(params object[] args);
