/*
 * Shows the hero gift on top of the base gift panel. UpdatePanel fills the title labels and price
 * from the GIFT_PAY_HERO shop entry. InitData builds one HeroGiftComponent per item in that entry,
 * and each one loads a hero model. Paying calls SDKManager with ID 4002, and its callback runs
 * BuyCallback and then closes the panel. Release frees every hero loader before it clears the list
 * and the dynamic component.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class HeroGiftMediator : BaseGiftMediator
{
    private CDynamicComponent m_component;

    public Action BuyCallback;

    private List<HeroGiftComponent> m_heroList = new List<HeroGiftComponent>();

    public HeroGiftMediator() : base("panel_ui_herogift", new string[] { "component_herogift" })
    { 
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        m_component = panel.GetElementBase("(DynamicComponent)mercenary", true) as CDynamicComponent;
    }

    protected override void OnClickPay(CButton button)
    {
        // The payment ID is written here directly, separate from the GIFT_PAY_HERO key used to
        // read the shop data.
        SingletonObject<SDKManager>.GetInst().Pay(4002, () =>
        {
            if (BuyCallback != null)
            {
                BuyCallback();
            }
            Close();
        });
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        ShopContent data = HolderManager.m_ShopHolder.GetStaticInfo((int)ENUM_DATA_CONFIG.GIFT_PAY_HERO);
        if (data != null)
        {
            lab_title1.Text = Common.GetText(4900020);
            lab_title2.Text = Common.GetText(4900021);
            if (SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.SimpleChinese)
            {
                lab_title3.Text = Common.GetTextS(4900022, data.Price[0]);
            }            
            else
            {
                lab_title3.Text = Common.GetTextS(4900022, data.Price[1]);
            }
        }
        InitData();
    }

    void InitData()
    {
        //清空
        m_heroList.Clear();
        m_component.ClearItem();
        //商店物品数据
        ShopContent content = HolderManager.m_ShopHolder.GetStaticInfo((int)ENUM_DATA_CONFIG.GIFT_PAY_HERO);
        if (content != null)
        {
            //playerID
            for (int i = 0; i < content.GetItem.Count; i++)
            {
                HeroGiftComponent compoent = new HeroGiftComponent(m_component,i);
                // The first number of each item entry is used as the player ID. The loop index
                // becomes the card index that chooses the model position.
                compoent.CreateAvatar(content.GetItem[i].list[0]);
                m_heroList.Add(compoent);
            }
            // The grid is repositioned once, after all cards have been added.
            m_component.RepositionNow();
        }
    }

    protected override void Release()
    {
        base.Release();
        for (int i = 0; i < m_heroList.Count; i++)
        {
            // Each loader is released before the list is cleared, so the loaded models are freed
            // along with the cards.
            m_heroList[i].Release();
        }
        m_heroList.Clear();
        m_component.ClearItem();
    }
}
