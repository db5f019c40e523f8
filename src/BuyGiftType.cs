/*
 * Gift offer state as the gift screen reads ForverData.BuyGift (eGiftBuyState numbers):
 * nothing bought yet offers gift 4003, the high gift bought first offers gift 4001.
 */
public enum BuyGiftType
{
	NotBuyFirstGift = 0,
	FirstGiftTimeOver = 2,
}
