/*
 * Special shop slot. It keeps the SecretShopData for its position, shows the offered item through
 * the base class and prices it in diamonds from the static secret shop table. Buying checks bag
 * space and then balance, deducts the price, grants the item, asks the parent mediator to recolour
 * all prices against the new balance and clears the slot.
 */
using UnityEngine;

public class SecretShopComponent : BaseShopComponent
{
    /// <summary>
    /// Kept so that the price check and the buy handler can look up the static content by ShopID.
    /// </summary>
    private SecretShopData m_shopData;
    public SecretShopComponent(SecretShopMediator parentMediator, CDynamicComponent parentComponent)
        : base(parentMediator, parentComponent, "component_secretshop")
    {
    }

    public void CheckBloodDiamondEnough(int currBloodDiamond)
    {
        if (m_shopData == null)
        {
            return;
        }
        SecretShopContent secretShopContent = HolderManager.m_SecretShopHolder.GetStaticInfo(m_shopData.ShopID);
        if (secretShopContent == null)
        {
            return;
        }
        int price = SingletonObject<ItemManager>.GetInst().GetSecretPrice(secretShopContent);        
        // A price above the balance is wrapped in an NGUI colour tag so it shows red; for example,
        // price 120 against 100 diamonds gives "[ff2222]120[-]".
        if (price > currBloodDiamond)
        {
            lab_price.Text = "[ff2222]" + price + "[-]";
        }
        else
        {
            lab_price.Text = price.ToString();
        }
    }

    public void SetShopInfo(SecretShopData shopData)
    {
        m_shopData = shopData;
        if (shopData == null)
        {
            this.SetItemInfo(null, 0);
        }
        else
        {
            // If the static entry is missing, nothing is redrawn and the slot keeps its previous
            // look.
            SecretShopContent scsc = HolderManager.m_SecretShopHolder.GetStaticInfo(m_shopData.ShopID);
            if (scsc != null)
            {
                // The second ItemList value is used as the quantity, shown as " X n" for items.
                this.SetItemInfo(m_shopData.ShopItemData, scsc.ItemList[1]);
            }
        }
        
    }

    public override bool SetItemInfo(ItemData data, int multi)
    {
        // Pricing runs only for a filled slot; an empty one returns false as the base does.
        if (base.SetItemInfo(data, multi))
        {
            int currPrice = AvatarDataManager.GetInst().ForverData.Diamond;
            CheckBloodDiamondEnough(currPrice);
            spr_money.spriteName = "resource_diamond1";
        }
        else
        {
            return false;
        }

        return true;
    }

    protected override void OnClickBuy(CButton button = null)
    {
        if (m_shopData == null)
        {
            return;
        }
        SecretShopContent secretShopContent = HolderManager.m_SecretShopHolder.GetStaticInfo(m_shopData.ShopID);
        if (secretShopContent == null)
        {
            return;
        }

        // Bag space is checked before the balance, so a full bag shows a tip without offering a
        // recharge.
        if (ItemManager.GetInst().IsBagFull(0))
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920004), Color.red);
            return;
        }
        ItemData itemData = m_shopData.ShopItemData;
        int price = SingletonObject<ItemManager>.GetInst().GetSecretPrice(secretShopContent);
        int currPrice = AvatarDataManager.GetInst().ForverData.Diamond;
        // With too few diamonds, a confirm popup opens the recharge screen from the parent
        // mediator on Ok, and nothing is bought.
        if (price > currPrice)
        {
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(2920002), delegate(PopFrameMediator.ClickType mClickType)
            {
                if (mClickType == PopFrameMediator.ClickType.clickOk)
                {
                    SingletonObject<RechargeMediator>.GetInst().OpenFromMediator(m_parentMediator);
                }
                return;
            });
            return;
        }
        
        AvatarDataManager.GetInst().AddDiamond(-price);

        int type = itemData.ItemID;
        // Equipment is granted as a single piece, while other items use the table quantity.
        if (type/10000000 == (int)eGoodsType.Equip)
        {
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(type, itemData.Quality, 1);
        }
        else if (type/10000000 == (int)eGoodsType.Item)
        {
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(type, itemData.Quality, secretShopContent.ItemList[1]);
        }
        // After the bought position is reported and the item added, all slots are recoloured with
        // the balance read before the deduction minus the price; for example, 300 - 120 = 180.
        SingletonObject<ItemManager>.GetInst().BuySecretItem(m_shopData.ShopItemData.Pos);
        SingletonObject<ItemManager>.GetInst().AddItem(itemData);

        (m_parentMediator as SecretShopMediator).CheckBloodDiamondEnough(currPrice-price);
        // Clearing comes last because the steps above still read itemData and the shop data.
        SetShopInfo(null);
        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000204), Color.green);
    }
}
