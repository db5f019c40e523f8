/*
 * Pages of the recharge reward screen (FirstRechargeMediator). The home button opens
 * FirstRecharge, which is the first-pay page the screen calls InitPay.
 */
public enum eRechargeType
{
	InitPay = 0,
	FirstRecharge = InitPay,
	TotalPay = 1,
	FateFruit = 2,
}
