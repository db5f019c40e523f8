/*
 * Gold shop slot. After the base class draws the item, it prices it with ItemManager.BuyPrice and
 * colours the price against the gold balance. Buying checks gold and bag space, deducts the price,
 * marks the position bought, grants the equipment or item stack, shows the award and clears the
 * slot.
 */
using UnityEngine;

public class ShopComponent : BaseShopComponent
{

    public ShopComponent(BaseMediator parentMediator, CDynamicComponent parentComponent)
        : base(parentMediator, parentComponent, "component_shopitem")
    {
    }
    public void CheckPrice(int currGold)
    {
        int price = SingletonObject<ItemManager>.GetInst().BuyPrice(m_itemData);

        if (price > currGold)
        {
            lab_price.Text = "[ff2222]" + price + "[-]";
        }
        else
        {
            lab_price.Text = price.ToString();
        }
    }

    public override bool SetItemInfo(ItemData data, int multi)
    {
        if (base.SetItemInfo(data, multi))
        {
            CheckPrice(AvatarDataManager.GetInst().ForverData.Gold);
            spr_money.spriteName = "resource_gold1";
        }
        else
        {
            return false;
        }

        return true;
    }

    protected override void OnClickBuy(CButton button = null)
    {
        if (m_itemData == null)
        {
            return;
        }
        int price = SingletonObject<ItemManager>.GetInst().BuyPrice(m_itemData);
        
        // Gold is checked before bag space, so when both are short the gold check answers first.
        if (!SingletonObject<AvatarDataManager>.GetInst().CheckGold(-price, m_parentMediator))
        {
            return;
        }

        if (ItemManager.GetInst().IsBagFull(m_itemData.ItemID))
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920004), Color.red);
            return;
        }

        SingletonObject<AvatarDataManager>.GetInst().AddGold(-price);

        SingletonObject<ItemManager>.GetInst().BuyItem(m_itemData.Pos);

        int type = m_itemData.ItemID;
        int num = m_itemData.Num;
        // Equipment is added as the ItemData itself; other items are added by ID and count after
        // deleteKey is called on the data.
        if (type/10000000 == (int)eGoodsType.Equip)
        {          
            SingletonObject<ItemManager>.GetInst().AddEquip(m_itemData);
        }
        else
        {
            m_itemData.deleteKey();
            SingletonObject<ItemManager>.GetInst().AddItem(type, num, string.Empty);
        }
        // This must run before SetItemInfo(null, 0), which sets m_itemData to null.
        SingletonObject<HUDAwardMediator>.GetInst().ShowAward(m_itemData.ItemID, m_itemData.Quality, 1);
        SetItemInfo(null, 0);
        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000204), Color.green);
    }

}
