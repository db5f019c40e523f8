/*
 * Which starter gift was bought (ForverData.BuyGift): none, gift 4001, or gift 4003 first.
 */
public enum eGiftBuyState
{
	StateNoBuy = 0,
	StateHaveBought = 1,
	StateHaveBoughtHigh = 2,
}
