/*
 * The gem synthesis screen, opened from the equipment strengthening menu. The bag lists the
 * player's gems (JewelBagPanel) and the recipe list shows every gem recipe (JewelHolder: a gem and
 * the three gems it is made of). Selecting a gem in the bag puts it into the next empty one of
 * three slots (a tap on a slot empties it). When the slots hold the three gems of a recipe, the
 * result, the gold price and the success odds show, and synthesis spends the gold and the three
 * gems and, if the odds roll succeeds, gives the result gem. Back returns to the strengthening
 * menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class JewelMediator : ResourceMediator
{
    /// <summary>
    /// FindRecipe compares exactly three sorted IDs by index, so it depends on this count being 3.
    /// </summary>
    private const int SLOT_COUNT = 3;

    private JewelBagPanel m_jewelBagPanel;
    private CButton btn_back;
    private CButton btn_hecheng;
    private CLabel lab_price;
    private CLabel lab_odds;
    private CUITexture tex_result;
    /// <summary>
    /// One texture per slot; its Index holds the slot number as text, which OnClickSlot converts
    /// back.
    /// </summary>
    private CUITexture[] tex_slots = new CUITexture[SLOT_COUNT];
    private CDynamicComponent m_peifangComponent;
    private List<JewelPeifangComponent> m_peifangList = new List<JewelPeifangComponent>();

    /// <summary>
    /// The gem chosen for each slot, or null when the slot is empty; the same gem may fill several
    /// slots, up to the number of it in the bag.
    /// </summary>
    private ItemData[] m_slotItems = new ItemData[SLOT_COUNT];
    /// <summary>
    /// The recipe that matches the full slots, set by UpdateSlots; while it is null, synthesis is
    /// disabled.
    /// </summary>
    private JewelContent m_recipe;

    public JewelMediator()
        : base("panel_ui_jewel", true, true, new string[] { "component_item", "component_peifang" })
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        m_jewelBagPanel = new JewelBagPanel();
        m_jewelBagPanel.Init(this, panel, false);

        btn_back = panel.GetElementBase("(Button)back", true) as CButton;
        btn_back.SetClickDelegate(OnClickBack);
        btn_hecheng = panel.GetElementBase("(Button)hecheng", true) as CButton;
        btn_hecheng.SetClickDelegate(OnClickHecheng);
        lab_price = panel.GetElementBase("(Label)price", true) as CLabel;
        lab_odds = panel.GetElementBase("(Label)odds", true) as CLabel;
        tex_result = panel.GetElementBase("(Texture)result", true) as CUITexture;
        for (int i = 0; i < SLOT_COUNT; i++)
        {
            // The slot textures are named jewel1 to jewel3 in the panel, counting from one, while
            // Index counts from zero.
            tex_slots[i] = panel.GetElementBase("(Texture)jewel" + (i + 1), true) as CUITexture;
            tex_slots[i].Index = i.ToString();
            tex_slots[i].SetClickDelegate(OnClickSlot);
        }
        m_peifangComponent = panel.GetElementBase("(DynamicComponent)peifang", true) as CDynamicComponent;
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)title", 3500005);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        m_jewelBagPanel.UpdatePanel();
        // The recipe list is rebuilt and the slots emptied on every panel update, so no selection
        // survives reopening.
        InitPeifang();
        for (int i = 0; i < SLOT_COUNT; i++)
        {
            m_slotItems[i] = null;
        }
        UpdateSlots();
    }

    public override void Update()
    {
        base.Update();
        m_jewelBagPanel.Update();
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        m_jewelBagPanel.Close();
        m_peifangComponent.ClearItem();
        m_peifangList.Clear();
    }

    /// <summary>
    /// Puts one of the gem data into the first empty slot, if the bag holds more of it than the
    /// slots already use.
    /// </summary>
    public void SelectJewel(ItemData data)
    {
        // Ignored while the screen is closed.
        if (data == null || !IsOpen)
        {
            return;
        }
        // One pass counts the slots already holding this gem and finds the lowest empty slot.
        // Example: slots A, empty, A with 2 of A in the bag gives used 2, so a third A is refused
        // even though slot 1 is free.
        int used = 0;
        int emptySlot = -1;
        for (int i = 0; i < SLOT_COUNT; i++)
        {
            if (m_slotItems[i] == null)
            {
                if (emptySlot < 0)
                {
                    emptySlot = i;
                }
            }
            else if (m_slotItems[i].ItemID == data.ItemID)
            {
                used++;
            }
        }
        if (emptySlot < 0 || used >= SingletonObject<ItemManager>.GetInst().GetItemNum(data.ItemID))
        {
            return;
        }
        m_slotItems[emptySlot] = data;
        UpdateSlots();
    }

    private void InitPeifang()
    {
        m_peifangComponent.ClearItem();
        m_peifangList.Clear();
        UIScrollView scrollView = m_peifangComponent.ElementObj.transform.parent.GetComponent<UIScrollView>();
        // One row for each entry of the recipe table, given that entry's key, in the order the
        // dictionary enumerates.
        foreach (KeyValuePair<int, JewelContent> kvp in HolderManager.m_JewelHolder.GetDict())
        {
            JewelPeifangComponent peifang = new JewelPeifangComponent(m_peifangComponent, scrollView);
            peifang.SetJewelInfo(kvp.Key);
            m_peifangList.Add(peifang);
        }
        m_peifangComponent.RepositionNow(true);
    }

    private void OnClickSlot(CUITexture texture)
    {
        // Tapping an empty slot changes nothing.
        int slot = MyConvert_Convert.ToInt32(texture.Index);
        if (m_slotItems[slot] != null)
        {
            m_slotItems[slot] = null;
            UpdateSlots();
        }
    }

    /// <summary>
    /// Shows the slot gems and, for a complete recipe, its result, price and odds.
    /// </summary>
    private void UpdateSlots()
    {
        int count = 0;
        for (int i = 0; i < SLOT_COUNT; i++)
        {
            // A gem whose item record is missing shows as an empty slot and is not counted, but it
            // stays in m_slotItems and still takes part in FindRecipe.
            ItemContent content = m_slotItems[i] != null ? HolderManager.m_ItemHolder.GetStaticInfo(m_slotItems[i].ItemID) : null;
            if (content != null)
            {
                UITool.LoadIconTexture(tex_slots[i], content.m_icon, eResType.ItemOrEquip, null, true);
                count++;
            }
            else
            {
                tex_slots[i].ResetTexture();
            }
        }

        // FindRecipe gives a recipe only when all three slots are filled; if its result has no
        // item record, the recipe is dropped and synthesis stays disabled.
        m_recipe = FindRecipe();
        ItemContent resultContent = m_recipe != null ? HolderManager.m_ItemHolder.GetStaticInfo(m_recipe.Key) : null;
        if (resultContent != null)
        {
            UITool.LoadIconTexture(tex_result, resultContent.m_icon, eResType.ItemOrEquip, null, true);
            lab_price.Text = GetPrice().ToString();
            lab_odds.Text = SingletonObject<ItemManager>.GetInst().GetHechengOdds(count) + "%";
        }
        else
        {
            m_recipe = null;
            tex_result.ResetTexture();
            lab_price.Text = string.Empty;
            lab_odds.Text = string.Empty;
        }
        // The button is greyed and its clicks are turned off together, so a null m_recipe always
        // blocks synthesis.
        btn_hecheng.SetGrayscale(m_recipe == null);
        btn_hecheng.EnabledEvent(m_recipe != null);
    }

    /// <summary>
    /// The recipe made of exactly the three slot gems, or null.
    /// </summary>
    private JewelContent FindRecipe()
    {
        // Both the slot IDs and each recipe's IDs are sorted, so the order in which gems were put
        // in does not matter. Example: slots 103, 101, 101 and a recipe of 101, 103, 101 both
        // become 101, 101, 103 and match.
        List<int> slotIDs = new List<int>();
        for (int i = 0; i < SLOT_COUNT; i++)
        {
            if (m_slotItems[i] == null)
            {
                return null;
            }
            slotIDs.Add(m_slotItems[i].ItemID);
        }
        slotIDs.Sort();
        // If two recipes use the same three gems, the first in dictionary order wins.
        foreach (KeyValuePair<int, JewelContent> kvp in HolderManager.m_JewelHolder.GetDict())
        {
            List<int> recipeIDs = new List<int>();
            recipeIDs.Add(kvp.Value.jewel1);
            recipeIDs.Add(kvp.Value.jewel2);
            recipeIDs.Add(kvp.Value.jewel3);
            recipeIDs.Sort();
            if (recipeIDs[0] == slotIDs[0] && recipeIDs[1] == slotIDs[1] && recipeIDs[2] == slotIDs[2])
            {
                return kvp.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// The price is the sum of a per-gem price from ItemManager over the filled slots.
    /// </summary>
    private int GetPrice()
    {
        int price = 0;
        for (int i = 0; i < SLOT_COUNT; i++)
        {
            if (m_slotItems[i] != null)
            {
                price += SingletonObject<ItemManager>.GetInst().GetHechengPrice(m_slotItems[i]);
            }
        }
        return price;
    }

    private void OnClickHecheng(CButton button)
    {
        if (m_recipe == null)
        {
            return;
        }
        int price = GetPrice();
        if (!SingletonObject<AvatarDataManager>.GetInst().CheckGold(-price, this))
        {
            return;
        }
        // Room for the result is checked before anything is spent, so a full bag costs nothing.
        if (SingletonObject<ItemManager>.GetInst().IsBagFull(m_recipe.Key))
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920004), Color.red);
            return;
        }

        // The odds are taken for a full set of three gems.
        int odds = SingletonObject<ItemManager>.GetInst().GetHechengOdds(SLOT_COUNT);
        SingletonObject<AvatarDataManager>.GetInst().AddGold(-price);
        for (int i = 0; i < SLOT_COUNT; i++)
        {
            // Every slot is non-null here, because m_recipe is set only when all three are filled;
            // each slot is cleared as its gem is spent.
            SingletonObject<ItemManager>.GetInst().CostItem(m_slotItems[i].ItemID, 1);
            m_slotItems[i] = null;
        }
        // Random.Range with ints excludes the upper bound, so the roll is 0 to 99: odds of 70
        // succeed on rolls 0 to 69, 70 times in 100, and odds of 100 or more always succeed.
        if (Random.Range(0, 100) < odds)
        {
            SingletonObject<ItemManager>.GetInst().AddItem(m_recipe.Key, 1);
            ItemContent resultContent = HolderManager.m_ItemHolder.GetStaticInfo(m_recipe.Key);
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(m_recipe.Key, resultContent != null ? resultContent.Quality : (byte)0, 1);
        }
        // The bag and slots are refreshed after every attempt; with the slots now empty, the
        // result, price, odds and button reset.
        m_jewelBagPanel.UpdatePanel();
        UpdateSlots();
    }

    private void OnClickBack(CButton button)
    {
        // The screen is closed before the strengthening menu is opened.
        Close();
        SingletonObject<EquipStrengthMediator>.GetInst().Open();
    }
}
