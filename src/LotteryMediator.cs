/*
 * The lucky wheel screen: the awards on the wheel today (the saved lottery list that
 * LotteryManager fills each day) and the wheel coins the player has. InitAwardList redraws the
 * awards; the timer manager calls it when the list is renewed while the screen is open. Back
 * returns to the home screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class LotteryMediator : ResourceMediator
{
    private CButton btn_back;
    private CLabel lab_money;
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
        lab_money = panel.GetElementBase("(Label)money", true) as CLabel;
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
    }

    private void OnClickBack(CButton button)
    {
        Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }
}
