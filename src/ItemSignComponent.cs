/*
 * A day's reward in the check-in panel that hands out a plain item, built from the first two
 * entries of that day's reward list. The constructor finds the button, frame and award list in the
 * given panel and then calls Init, which draws a single ChallengeAward and refreshes the look.
 * OnClickSign moves the state from CanSign to Signed, and UpdateState greys the frame once the day
 * is signed. Clicking the award icon runs the same handler as the button.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * 道具签到
 * */
public class ItemSignComponent : BaseSign
{
    private CButton btn_sign = null;
    private CSprite spr_frame = null;
    private CDynamicComponent m_awardComponent = null;

    public ItemSignComponent(CPanel panel,eSignInState state,byte byDay,List<int> itemList)
        :base(panel,state,byDay,itemList)
    {
        btn_sign = panel.GetElementBase("(Button)component_sign", true) as CButton;
        btn_sign.SetClickDelegate(OnClickSign,0,false,true);
        spr_frame = panel.GetElementBase("(Sprite)backframe",true) as CSprite;
        m_awardComponent = panel.GetElementBase("(DynamicComponent2)awardlist", true) as CDynamicComponent;
        Init();
    }

    protected override void Init()
    {
        base.Init();
        m_awardComponent.ClearItem();
        ChallengeAward award = new ChallengeAward(m_awardComponent, OnClickSign);
        // Entry 0 is the item ID and entry 1 the base count; Init reads both without the length
        // check that OnClickSign makes.
        award.SetItemInfo(m_itemList[0], m_itemList[1], 0);
        m_awardComponent.RepositionNow();
        UpdateState();
    }

    public override void Close()
    {
        m_awardComponent.ClearItem();
    }

    private void OnClickSign(CButton button)
    {
        switch (m_state)
        {
            case eSignInState.CanSign:
                {
                    if (m_itemList.Count >= 2)
                    {
                        // Only IDs whose value divided by 10000000 equals 4 go into the bag; any
                        // other ID still marks the day signed without granting anything.
                        if (m_itemList[0] / 10000000 == (int)eGoodsType.Item)
                        {
                            // The rune bonus is counted in ten-thousandths: a base count of 10
                            // with an effect of 5000 gives 10 * 1.5 = 15, and the cast to int
                            // truncates any fraction.
                            int nCount = (int)(m_itemList[1] * (1 + SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.SignAwardAdd)/10000.0f));
                            SingletonObject<ItemManager>.GetInst().AddItem(m_itemList[0], nCount);
                            ItemContent itemData = HolderManager.m_ItemHolder.GetStaticInfo(m_itemList[0]);
                            if (null != itemData)
                            {
                                SingletonObject<HUDAwardMediator>.GetInst().ShowAward(m_itemList[0], itemData.Quality, nCount);
                            }
                        }
                        // SignInMediator reads this saved flag on its next update to show the
                        // current day as Signed.
                        SingletonObject<AvatarDataManager>.GetInst().ForverData.HasSignIn = 1;
                        m_state = eSignInState.Signed;
                    }
                }
                break;
        }
        
        // Runs for every click, so a click in NotSign or Signed state changes nothing but redraws
        // the same look.
        UpdateState();
    }

    protected override void UpdateState()
    {
        base.UpdateState();
        switch (m_state)
        {
            case eSignInState.NotSign:
                spr_frame.SetGrayscale(false);
                break;
            case eSignInState.CanSign:
                spr_frame.SetGrayscale(false);
                break;
            case eSignInState.Signed:
                spr_frame.SetGrayscale(true);
                break;
        }
    }
}
