/*
 * State of the total-pay reward (ForverData.TotalPayState): locked, reward to take,
 * done; the same numbers as eForeverItemState.
 */
public enum eTotalPayGiftState
{
	FirstPay = 0,
	TakeAward = 1,
	Over = 2,
}
