/*
 * Builds one reward tile for the battle result screen and fans a list of such tiles out in depth
 * with sideways slide tweens. The constructor spawns a hidden tile and caches its child widgets,
 * InitBattleResult fills it from an ItemData and wires press-and-hold tips, and the tile only
 * becomes visible in the icon load callback. SpreadOut arranges a list of tiles, and Release drops
 * the widget references and frees textures by the names stored during initialisation.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleResultComponent
{
    private CLabel mItemName;
    private CLabel mItemCount;
    private CSprite mFrame;
    private CUITexture mBackGround;
    private CButton mItemClick;
    private CUITexture mIcon;

    private CPanel mPanel;

    private string backgroundName;
    private string iconName;
    private string headName;

    int m_uiCountNum;
    private int itemId;
    ItemData m_itemData;
    public BattleResultComponent(CDynamicComponent parent)
    {
        mPanel = parent.AddItem("component_battleresultitem", true);
        mPanel.LocalPosition = new Vector3(0, 0, 0);

        // The tween is rewound and disabled so the tile stays still until SpreadOut starts a
        // tween, and the object stays hidden until LoadIconCallBack or LoadParticleComplete
        // activates it.
        TweenPosition twenn = mPanel.ElementObj.GetComponent<TweenPosition>();
        if (null != twenn)
        {
            twenn.ResetToBeginning();
            twenn.enabled = false;
        }
        mPanel.ElementObj.SetActive(false);
        mItemName = mPanel.GetElementBase("(Label)name", true) as CLabel;
        mItemCount = mPanel.GetElementBase("(Label)count", true) as CLabel;
        mIcon = mPanel.GetElementBase("(Texture)icon", true) as CUITexture;
        mItemClick = mPanel.GetElementBase("(Button)drag", true) as CButton;
        mFrame = mPanel.GetElementBase("(Sprite)frame", true) as CSprite;
        mBackGround = mPanel.GetElementBase("(Texture)background", true) as CUITexture;
    }

    /// <summary>
    /// This and the other wrapper properties forward to the panel. Once Release has set mPanel to
    /// null they fall back to identity rotation, zero position or depth 0, and their setters do
    /// nothing.
    /// </summary>
    public Quaternion LocalRotation
    {
        get
        {
            if (mPanel != null)
            {
                return mPanel.LocalRotation;
            }
            return Quaternion.Euler(Vector3.zero);
        }
        set
        {
            if (mPanel != null)
            {
                mPanel.LocalRotation = value;
            }
        }
    }


    public Vector3 LocalPosition
    {
        get
        {
            if (mPanel != null)
            {
                return mPanel.LocalPosition;
            }
            return Vector3.zero;
        }
        set
        {
            if (mPanel != null)
            {
                mPanel.LocalPosition = value;
            }
        }
    }

    public GameObject GetGameObject()
    {
        if (mPanel != null)
        {
            return mPanel.ElementObj;
        }
        return null;
    }


    /// <summary>
    /// Returns null both after the panel has been released and when its element object is missing.
    /// </summary>
    public Transform GetTransform()
    {
        if (mPanel != null)
        {
            if (null != mPanel.ElementObj)
            {
                return mPanel.ElementObj.transform;
            }
            return null;
        }
        return null;
    }

    /// <summary>
    /// Places tile 0 at the origin facing forward and pairs the rest: odd indices turn 45 degrees
    /// and slide right, even indices turn -45 degrees and slide left. j grows only after an even
    /// index, so indices 1 and 2 share j=1 (z 200, shift 175, 0.1f argument) and indices 3 and 4
    /// share j=2 (z 400, shift 350, 0.2f). mDepth drops after index 0 and after each even index, so
    /// both tiles of a pair share one depth below the tile in front.
    /// </summary>
    public static void SpreadOut(List<BattleResultComponent> mBattleResultComponent, UITweenControl<TweenPosition> positionChildPanel, EventDelegate.Callback dele, int mDepth)
    {
        // A null list or controller returns before any tile moves and before the finish delegate
        // is set.
        if (mBattleResultComponent == null || positionChildPanel == null)
        {
            return;
        }

        int i = 0;

        int iNum = mBattleResultComponent.Count;
        int j = 1;

        for (; i < iNum; i++)
        {
            GameObject mGameObject = mBattleResultComponent[i].GetGameObject();
            // A skipped tile still uses up its index, so pairing and side follow list position
            // rather than the number of visible tiles.
            if (null == mGameObject)
            {
                continue;
            }

            mBattleResultComponent[i].Depth = mDepth;

            if (i == 0)
            {
                mBattleResultComponent[i].LocalPosition = new Vector3(0, 0, 0);

                mBattleResultComponent[i].LocalRotation = Quaternion.Euler(new Vector3(0, 0, 0));

                mDepth--;
            }
            else
            {
                mBattleResultComponent[i].LocalPosition = new Vector3(0, 0, j * 200);
                Vector3 vTemp = mBattleResultComponent[i].LocalPosition;
                if (i % 2 == 0)
                {
                    mBattleResultComponent[i].LocalRotation = Quaternion.Euler(new Vector3(0f, -45f, 0f));

                    positionChildPanel.Begin(mGameObject, vTemp, vTemp - new Vector3(j * 175, 0, 0),
                        0.2f, 0.1f * j, AnimationCurveTool.CurveBaseType.VariableCurve,
                        UITweener.Method.Linear, UITweener.Style.Once, 0);
                    j++;
                    mDepth--;
                }
                else if (i % 2 == 1)
                {

                    mBattleResultComponent[i].LocalRotation = Quaternion.Euler(new Vector3(0f, 45f, 0f));
                    positionChildPanel.Begin(mGameObject, vTemp, vTemp + new Vector3(j * 175, 0, 0),
                    0.2f, 0.1f * j, AnimationCurveTool.CurveBaseType.VariableCurve,
                    UITweener.Method.Linear, UITweener.Style.Once, 0);
                }
            }
        }
        // The finish callback is registered once, after every tween has been started on the shared
        // controller.
        positionChildPanel.SetFinishDelegate(dele, true);
    }

    /// <summary>
    /// The first character of the decimal ItemID picks the data source. '3' reads equipment data
    /// and takes quality from the ItemData, '4' reads item data and takes the table's quality, and
    /// anything else logs and returns with the count set but the tile still hidden. Quality minus
    /// one is then clamped into the frame table, so quality 0 gives -1 and becomes index 0.
    /// </summary>
    public void InitBattleResult(ItemData mItem, ClickDelegate mDelegate)
    {
        m_itemData = mItem;
        itemId = mItem.ItemID;
        string strItemId = mItem.ItemID.ToString();
        mItemCount.SetColor(Color.white);
        m_uiCountNum = mItem.Num;
        // A zero or negative count shows no text instead of "X0".
        if (m_uiCountNum > 0)
        {
            mItemCount.Text = "X" + m_uiCountNum;
        }
        else
        {
            mItemCount.Text = string.Empty;
        }
        EquipContent mEquipContent = null;
        ItemContent mItemContent = null;
        string iconName = string.Empty;
        string itemName = string.Empty;
        int itemQulityColor = 0;
        bool bHave = false;

        if (strItemId[0] == '3')
        {
            mEquipContent = HolderManager.m_EquipHolder.GetStaticInfo(itemId);
            iconName = mEquipContent.ModelLoader.Icon;
            itemName = Common.GetText(mEquipContent.Name);
            itemQulityColor = mItem.Quality - 1;
            bHave = true;
        }
        else if (strItemId[0] == '4')
        {
            mItemContent = HolderManager.m_ItemHolder.GetStaticInfo(itemId);
            iconName = mItemContent.m_icon;
            itemName = Common.GetText(mItemContent.Name);
            itemQulityColor = mItemContent.Quality - 1;
            bHave = true;
        }
        else
        {
            MyLog.LogError("Error : have no this battle result item id:" + strItemId[0]);
            return;
        }
        if (!bHave)
        {
            MyLog.LogError("Error : have no this item by id " + itemId);
            return;
        }
        mItemName.Text = itemName;

        if (itemQulityColor >= DEFINE.ITEM_FRAME_NAME.Length)
        {
            itemQulityColor = (byte)(DEFINE.ITEM_FRAME_NAME.Length - 1);
        }
        if (itemQulityColor < 0)
        {
            itemQulityColor = 0;
        }
        UITool.LoadSprite(mFrame, "atlas_ui_singlegame", DEFINE.ITEM_FRAME_NAME[itemQulityColor], false, false, null);
        this.iconName = iconName;
        // Reuses the index clamped against ITEM_FRAME_NAME; the stored name is the one Release
        // frees later.
        backgroundName = DEFINE.EQUIP_QULITY_ITEM_ICON[itemQulityColor];
        UITool.LoadIconTexture(mBackGround, backgroundName, eResType.Public, null, false);
        UITool.LoadIconTexture(mIcon, this.iconName, eResType.ItemOrEquip, LoadIconCallBack, true);
        // A short tap goes to the caller's delegate, while holding for 0.2 seconds fires
        // OnAwardPress. The UIDragScrollView lets drags that start on the tile scroll an enclosing
        // NGUI scroll view.
        if (mItemClick != null)
        {
            mItemClick.SetClickDelegate(mDelegate, 0u, false, false);
            mItemClick.SetDurationPressDelegate(OnAwardPress);
            mItemClick.IntervalTime = 10000;
            mItemClick.PressTime = 0.2f;
            UIDragScrollView dragScollView = mItemClick.ElementObj.GetComponent<UIDragScrollView>();
            if (null == dragScollView)
            {
                mItemClick.ElementObj.AddComponent<UIDragScrollView>();
            }
        }
    }

    /// <summary>
    /// Holding opens the tip for the stored ItemData; releasing closes the main tip and both side
    /// tip mediators together.
    /// </summary>
    private void OnAwardPress(CButton button, bool pressed)
    {
        if (pressed)
        {
            SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(m_itemData, true, 0);
        }
        else
        {
            SingletonObject<ItemTipMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsRightMediator>.GetInst().Close(null);
        }
    }

    /// <summary>
    /// Makes sure the frame's effect object has a UIParticleRenderQuquq one depth above the frame,
    /// clears the effect's rotation and shows the tile.
    /// </summary>
    private void LoadParticleComplete(params object[] arg)
    {
        UIParticleRenderQuquq mUIParticleMaterialSetter = mFrame.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
        if (mUIParticleMaterialSetter == null)
        {
            mUIParticleMaterialSetter = mFrame.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
        }
        mUIParticleMaterialSetter.Depth = mFrame.Depth + 1;
        mFrame.EffectObj.EffectObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
        mPanel.ElementObj.SetActive(true);
    }

    private void LoadIconCallBack(params object[] args)
    {
        // Shrinks the icon to 0.54 scale and reveals the tile that has been hidden since
        // construction.
        mIcon.ElementObj.transform.localScale = new Vector3(0.54f, 0.54f, 0.54f);
        mPanel.ElementObj.SetActive(true);
    }
    public int Depth
    {
        get
        {
            if (mPanel != null)
            {
                return mPanel.Depth;
            }
            return 0;
        }
        set
        {
            if (mPanel != null)
            {
                mPanel.Depth = value;
            }
        }
    }

    /// <summary>
    /// After this the wrapper properties return defaults, and the tile cannot be initialised again
    /// because its widget references are gone.
    /// </summary>
    public void Release()
    {
        mItemName = null;
        if (mIcon != null)
            mIcon.ResetTexture();
        
        mIcon = null;
        mFrame = null;
        mItemClick = null;
        mPanel = null;
        mBackGround.texture = null;
        UITool.ReleaseTexture(backgroundName, eResType.Public);
        UITool.ReleaseTexture(iconName, eResType.HeadIcon);
        UITool.ReleaseTexture(headName, eResType.ItemOrEquip);
    }
}
