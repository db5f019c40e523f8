/*
 * Numbers screens pass to ImageEffectManager.CreateImageEffect; the first-recharge screen
 * uses the same number as the other screens opened from home.
 */
public enum eFXGUID
{
	FirstRechargeMediator = 8,
}
