/*
 * State of the first-recharge reward (ForverData.FirstRecharge): not paid,
 * reward to take, done.
 */
public enum eFirstReChargeState
{
	FirstPay = 0,
	TakeAward = 1,
	Over = 2,
}
