/*
 * Builds one real-money recharge entry in a dynamic list. From the static shop record, the
 * constructor fills the icon, a name showing the amount from GetItem[0].list[0], the price from
 * Price[1] and an optional bonus item line. The buy button hands the shop ID to the SDK manager's
 * Pay.
 */
using UnityEngine;

public class RechargeComponent
{
    CButton btn_buy;
    CLabel lab_name;
    CLabel lab_price;
    CUITexture tex_background;
    CUITexture tex_icon;
    CLabel lab_extraItem;

    private int m_ShopID;
    public RechargeComponent(CDynamicComponent parent, int shopID)
    {
        CPanel panle = parent.AddItem("(component)diamondbuy", true);
        lab_name = panle.GetElementBase("(Label)rechargegiftbagname", true) as CLabel;
        lab_price = panle.GetElementBase("(Label)needpaid", true) as CLabel;
        tex_background = panle.GetElementBase("(Texture)background2", true) as CUITexture;
        tex_icon = panle.GetElementBase("(Texture)aboxofdiamond", true) as CUITexture;
        lab_extraItem = panle.GetElementBase("(Label)extraitem", true) as CLabel;
        btn_buy = panle.GetElementBase("(Button)rechargegiftbag", true) as CButton;
        btn_buy.SetClickDelegate(OnClickBuy);
        m_ShopID = shopID;
        UITool.LoadIconTexture(tex_background, "floor_card_background", eResType.Public);
        ShopContent data = HolderManager.m_ShopHolder.GetStaticInfo(m_ShopID);
        if (data != null)
        {
            UITool.LoadIconTexture(tex_icon, data.Icon, eResType.ItemOrEquip, null, true);
            // Colour tags wrap the localized label and the amount, and each "[-]" closes the
            // preceding colour.
            lab_name.Text = "[fff095]" + Common.GetText(2000021) + "[-] [11ff11]" + data.GetItem[0].list[0] + "[-]";
            // This shows the second price entry, whereas the diamond shop shows Price[0].
            lab_price.Text = data.Price[1].ToString();
            // ExtraItem holds an item ID at index 0 and a count at index 1. With fewer than two
            // entries the line is blanked; if the ID has no item record, the label keeps its
            // prefab text.
            if (data.ExtraItem.Count >= 2)
            {
                ItemContent item = HolderManager.m_ItemHolder.GetStaticInfo(data.ExtraItem[0]);
                if (item != null)
                {
                    Color c = Common.GetQualityColor(item.Quality);
                    // The item name is tinted with its quality colour and followed by the count,
                    // e.g. "X 3" for three.
                    string strColor = "[" + Common.GetColorString(c) + "]" + Common.GetText(item.Name) + "[-]";
                    lab_extraItem.Text = "[ffc100]"+Common.GetText(9000038)+"[-] " + strColor + " X " + data.ExtraItem[1];
                }
            }
            else
            {
                lab_extraItem.Text = string.Empty;
            }

        }

    }

    private void OnClickBuy(CButton button = null)
    {
        // Payment is handed off entirely; this component grants nothing itself.
        SingletonObject<SDKManager>.GetInst().Pay(m_ShopID);
    }
}
