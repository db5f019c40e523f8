/*
 * The lucky wheel screen: the awards on the wheel today (the saved lottery list that
 * LotteryManager fills each day) and the wheel coins the player has. InitAwardList redraws the
 * awards; the timer manager calls it when the list is renewed while the screen is open. Spin
 * pays the spin's price in wheel coins (a tip when they are short) and shows the slot it grants.
 * Back returns to the home screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class LotteryMediator : ResourceMediator
{
    private CButton btn_back;
    private CButton btn_spin;
    private CLabel lab_money;
    private CLabel lab_price;
    private CDynamicComponent m_awardComponent;

    public LotteryMediator()
        : base("panel_ui_lottery", false, false, new string[] { "(Button)component_award" })
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        btn_back = panel.GetElementBase("(Button)back", true) as CButton;
        btn_back.SetClickDelegate(OnClickBack);
        btn_spin = panel.GetElementBase("(Button)spin", true) as CButton;
        btn_spin.SetClickDelegate(OnClickSpin);
        lab_money = panel.GetElementBase("(Label)money", true) as CLabel;
        lab_price = panel.GetElementBase("(Label)price", true) as CLabel;
        m_awardComponent = panel.GetElementBase("(DynamicComponent)award", true) as CDynamicComponent;
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        InitAwardList();
    }

    /// <summary>
    /// Shows today's wheel awards and the wheel coins.
    /// </summary>
    public void InitAwardList()
    {
        m_awardComponent.ClearItem();
        ForverData forverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        List<ItemData> lotteryList = forverData.LotteryList;
        for (int i = 0; i < lotteryList.Count; i++)
        {
            if (lotteryList[i] == null || lotteryList[i].ItemID == 0)
            {
                continue;
            }
            ChallengeAward award = new ChallengeAward(m_awardComponent);
            award.SetItemInfo(lotteryList[i].ItemID, lotteryList[i].Num, 0);
        }
        m_awardComponent.RepositionNow(true);
        lab_money.Text = forverData.LotteryMoney.ToString();
        lab_price.Text = SingletonObject<LotteryManager>.GetInst().GetLotteryPrice().ToString();
    }

    private void OnClickSpin(CButton button)
    {
        int price = SingletonObject<LotteryManager>.GetInst().GetLotteryPrice();
        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.LotteryMoney < price)
        {
            ItemContent coin = HolderManager.m_ItemHolder.GetStaticInfo(41900105);
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(4200007, Common.GetText(coin.Name), price), Color.red);
            return;
        }
        ItemData award = SingletonObject<LotteryManager>.GetInst().Lottery(price);
        // 金币和钻石在加入时已显示
        if (award.ItemID != 41900101 && award.ItemID != 41900102)
        {
            ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(award.ItemID);
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(award.ItemID, content.Quality, award.Num);
        }
        InitAwardList();
    }

    private void OnClickBack(CButton button)
    {
        Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }
}
