/*
 * Lock state of a permanent reward (ForverData.TotalPayState).
 */
public enum eForeverItemState
{
	StateLocked = 0,
	StateUnLocking = 1,
	StateUnLocked = 2,
}
