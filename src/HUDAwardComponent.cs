/*
 * One floating reward row. It adds a "component_publicaward" item to the mediator's dynamic
 * component and fills the icon, the quality art and the count text from the item id. The row gets
 * its own UIPanel at depth 100, so HUDGameObject can fade it through PanelAlpha and change Depth
 * without touching other rows. GetPanel, gameObject and ElementObj expose the row's objects to
 * that animator, which removes the row when its animation ends.
 */
using UnityEngine;

/// <summary>
/// 掉落奖励
/// </summary>
public class HUDAwardComponent
{
    private CPanel panel;

    private CUITexture m_cuiTAwardIcon;
    private CLabel m_labItemText;
    private UIPanel _mUiPanel;

    private CUITexture m_tex_qualityBg;
    private CSprite m_spr_qualityFloor;


    private Color[] mBottomColor = new Color[]
        {
            new Color(168/255.0f, 145/255.0f, 106/255.0f,1),
            new Color(87/255.0f, 87/255.0f, 87/255.0f,1),
            new Color(231/255.0f, 135/255.0f, 50/255.0f),
            new Color(103/255.0f, 5/255.0f, 156/255.0f,1),
            new Color(179/255.0f, 32/255.0f, 0/255.0f,1),
        };

    private Color[] mTopColor = new Color[]
        {            
            new Color(229/255.0f, 212/255.0f, 156/255.0f,1),
            new Color(255/255.0f, 255/255.0f, 255/255.0f,1),
            new Color(255/255.0f, 250/255.0f, 191/255.0f,1),
            new Color(226/255.0f, 178/255.0f, 255/255.0f,1),
            new Color(231/255.0f, 163/255.0f, 155/255.0f,1),
        };


    public HUDAwardComponent(HUDAwardMediator mediator,int itemid,byte quality,long number)
    {
        this.panel = mediator._cdynamicAwardObj.AddItem("component_publicaward", true);

        this.m_labItemText =  panel.GetElementBase("(Label)awardnumber",true) as CLabel;

        this.m_cuiTAwardIcon = panel.GetElementBase("(Texture)awardicon",true) as CUITexture;

        this.m_tex_qualityBg = panel.GetElementBase("(Texture)qualitybg", true) as CUITexture;
        this.m_spr_qualityFloor = panel.GetElementBase("(Sprite)qualityfloor", true) as CSprite;

        // Reuses an existing UIPanel or adds one, so alpha and depth apply to this row alone.
        _mUiPanel = panel.ElementObj.GetComponent<UIPanel>();
        if (_mUiPanel == null)
        {
            _mUiPanel = panel.ElementObj.AddComponent<UIPanel>();
        }
        _mUiPanel.depth = 100;


        SetItemInfo(itemid, quality, number);

    }

    /// <summary>
    /// A negative count is shown as is ("-5"); any other count gets an "x" prefix ("x5"). The item
    /// category is itemid / 10000000: 3 selects equipment, 4 selects an ordinary item (30001234
    /// gives 3). Any other id sets no icon and leaves the quality background untouched.
    /// </summary>
    void SetItemInfo(int itemid,byte quality, long number)
    {
        string uiAtlasName = string.Empty;

        string sValue = string.Empty;


        if (number < 0)
        {
            sValue = number.ToString();
        }
        else
        {
            sValue = "x" + number;
        }


        if (itemid / 10000000 == (int)eGoodsType.Equip)
        {
            EquipContent content = HolderManager.m_EquipHolder.GetStaticInfo(itemid);
            if (content != null)
            {
                uiAtlasName = content.ModelLoader.Icon;
            }

            this.m_tex_qualityBg.ElementObj.transform.parent.gameObject.SetActive(true);


            // The quality index is quality − 1, raised to 0 when quality is 0. Quality 3 uses
            // index 2. If the index is past the end of the array, nothing is loaded.
            if (m_spr_qualityFloor != null && quality - 1 < DEFINE.EQUIP_QULITY_ITEM_FROOL.Length)
            {
                UITool.LoadSprite(m_spr_qualityFloor, "atlas_ui_singlegame", DEFINE.EQUIP_QULITY_ITEM_FROOL[quality - 1 < 0 ? 0 : quality - 1]);
            }

            if (m_tex_qualityBg != null && quality - 1 < DEFINE.EQUIP_QULITY_ITEM_ICON.Length)
            {
                UITool.LoadIconTexture(m_tex_qualityBg, DEFINE.EQUIP_QULITY_ITEM_ICON[quality - 1 < 0 ? 0 : quality - 1], eResType.Public);
            }
        }
        else if(itemid / 10000000 == (int)eGoodsType.Item)
        {
            ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(itemid);
            if (content != null)
            {
                uiAtlasName = content.m_icon;
            }

            // Ordinary items hide the quality background row.
            this.m_tex_qualityBg.ElementObj.transform.parent.gameObject.SetActive(false);
        }

       
        // The icon is loaded only when static info gave a name, so unknown ids leave the icon as
        // it was.
        if (!string.IsNullOrEmpty(uiAtlasName))
        {
            UITool.LoadIconTexture(this.m_cuiTAwardIcon, uiAtlasName,eResType.ItemOrEquip, null, true);
        }

        m_labItemText.Text = sValue;
    }

    /// <summary>
    /// Toggles the whole row's object. HUDGameObject calls this every frame while the row is alive.
    /// </summary>
    public void SetActive(bool bactive)
    {
        gameObject.SetActive(bactive);
    }

    public CPanel GetPanel()
    {
        return this.panel;
    }

    public GameObject ElementObj
    {
        get
        {
            return panel.ElementObj.gameObject;
        }
    }

    public GameObject gameObject
    {
        get
        {
            return panel.ElementObj.gameObject;
        }
    }

    /// <summary>
    /// Depth and PanelAlpha read and write the row's own UIPanel. HUDGameObject sets the alpha
    /// every frame from its fade curve.
    /// </summary>
    public int Depth
    {
        get
        {
            return _mUiPanel.depth;
        }
        set
        {
            _mUiPanel.depth = value;
        }
    }

    public float PanelAlpha
    {
        get
        {
            return _mUiPanel.alpha;
        }
        set
        {
            _mUiPanel.alpha = value;
        }
    }


}
