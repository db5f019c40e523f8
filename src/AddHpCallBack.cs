/*
 * Called with the health-bar panel HpFrameMediator has added for an NPC.
 */
public delegate void AddHpCallBack(CPanel panel);
