/*
 * Drives the fusion screen: the player fills three material slots from the bag panel, and once all
 * three are full and gold covers the price, a click asks TransformManager to fuse them.
 * m_transferItemDict is the shared state, mapping slots 0 to 2 to the chosen materials and slot 3
 * to the shown result. SetItem is the one place that fills or empties a slot, and CheckMaterial is
 * rerun after every change to price the fusion and enable the button. A successful fusion runs a
 * chain of callbacks: particles on the material slots, then, after the effect's configured time, a
 * particle on the result slot, and finally the result icon and one award popup per distinct item.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TransformMediator : ResourceMediator
{
    /// <summary>
    /// Bag list the materials come from; after a fusion it is passed the consumed materials and the
    /// new item.
    /// </summary>
    TransformBagPanel m_jewelBagPanel;

    CButton btn_back;
    CButton btn_hecheng;
    CLabel lab_price;
    CButton btn_explain;
    CCheckbox checkbox_multi;

    /// <summary>
    /// These arrays share one index with the dictionary keys: 0 to 2 are materials and 3 is the
    /// result.
    /// </summary>
    CUITexture[] tex_jewel = null;
    CSprite[] spr_center=null;
    CSprite[] spr_quality=null;

    /// <summary>
    /// Maps a slot number to its selection; a missing key means the slot is empty, which
    /// GetEmptyPos and CheckMaterial rely on.
    /// </summary>
    Dictionary<int, TransformSelect> m_transferItemDict = new Dictionary<int, TransformSelect>();
    /// <summary>
    /// Item IDs of the materials used in the last fusion, replayed by MultiTransfer when repeated
    /// fusion is checked.
    /// </summary>
    List<int> m_recordItemList = new List<int>();
    /// <summary>
    /// Awards of the current click, merged by item ID so that repeated fusions of the same item
    /// show as one popup with a count.
    /// </summary>
    List<TransformAward> m_getAwardItemList = new List<TransformAward>();
    /// <summary>
    /// First item produced by the current click; it is shown in slot 3 once the effects finish.
    /// </summary>
    ItemData m_newItemData = null;

    public TransformMediator() : base("panel_ui_transform", true, true, new string[] { "component_item" })
    {

    }

    protected override void AddEvent()
    {
        base.AddEvent();

        m_jewelBagPanel = new TransformBagPanel();
        m_jewelBagPanel.Init(this, panel, false);

        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickBack);

        btn_hecheng = panel.GetElementBase("(Button)hecheng") as CButton;
        btn_hecheng.SetClickDelegate(OnClickHecheng);

        lab_price = panel.GetElementBase("(Label)price") as CLabel;

        btn_explain = panel.GetElementBase("(Button)explain") as CButton;
        btn_explain.SetClickDelegate(OnClickExplain);

        checkbox_multi = panel.GetElementBase("(Toggle)multi") as CCheckbox;

        // Elements are found by a 1-based name suffix, so slot i uses jewel(i+1), center(i+1) and
        // quality(i+1), while the Index string stores the 0-based slot for the click and press
        // handlers.
        tex_jewel = new CUITexture[4];
        spr_center = new CSprite[4];
        spr_quality = new CSprite[4];
        for (int i = 0; i < 4; i++)
        {
            tex_jewel[i] = panel.GetElementBase("(Texture)jewel" + (i + 1)) as CUITexture;
            tex_jewel[i].Index = i.ToString();
            tex_jewel[i].SetClickDelegate(OnClickJewel);
            tex_jewel[i].SetDurationPressDelegate( OnPressJewel);
            //按了之后马上播放一次
            tex_jewel[i].IntervalTime =10000f;
            tex_jewel[i].PressTime = 0.2f;

            spr_center[i] = panel.GetElementBase("(Sprite)center" + (i + 1)) as CSprite;
            spr_center[i].Index = i.ToString();
            spr_quality[i] = panel.GetElementBase("(Sprite)quality" + (i + 1)) as CSprite;
        }
    }

    /// <summary>
    /// Pressing an occupied slot, including the result slot, shows the tip for its item; releasing
    /// closes all three tip windows, whichever one opened.
    /// </summary>
    void OnPressJewel(CUITexture source, bool pressed)
    {
        if (pressed)
        {
            int iIndex = MyConvert_Convert.ToInt32(source.Index);
            if (m_transferItemDict.ContainsKey(iIndex))
            {
                // 如果是装备 显示ItemTip
                SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(m_transferItemDict[iIndex].data, true);
            }
        }
        else
        {
            SingletonObject<ItemTipMediator>.GetInst().Close();
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close();
            SingletonObject<ItemTipsRightMediator>.GetInst().Close();
        }
    }

    void OnClickExplain(CButton button =null)
    {
        SingletonObject<RuleMediator>.GetInst().SetRule(Common.GetText(5800004));
    }
    /// <summary>
    /// 合成按钮点击
    /// </summary>
    void OnClickHecheng(CButton button =null)
    {   
        // Collects the chosen materials and records their IDs so that the repeat loop below can
        // ask for the same recipe again.
        List<ItemData> itemlist = new List<ItemData>();
        m_recordItemList.Clear();
        foreach (KeyValuePair<int, TransformSelect> kv in m_transferItemDict)
        {
            if (kv.Value != null && kv.Key != 3)
            {
                itemlist.Add(kv.Value.data);
                m_recordItemList.Add(kv.Value.data.ItemID);
            }
        }

        m_getAwardItemList.Clear();

        int result = 0;
        // Result codes: 3 and 4 show a red tip with their own text, 1 and 2 do nothing, and only 0
        // with a non-null item counts as success.
        m_newItemData = SingletonObject<TransformManager>.GetInst().TransferItem(itemlist,ref result);

        if (result == 1)
        {
        }
        else if (result == 2)
        {

        }
        else if (result == 3)
        {
            //显示 魂魄转化不满足条件
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(5800003), Color.red);
        }
        else if (result == 4)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920004), Color.red);
        }
        else if (result == 0 && m_newItemData != null)
        {

            // The button is enabled only when all three slots are filled, so itemlist holds three
            // entries here.
            for (int i = 0; i < 3; i++)
            {
                //背包扣掉材料
                SetItem(i,null);
                spr_center[i].ReleaceParticle();
                spr_center[i].CreateParticle(10002701, LoadSuccessEffectCompleted, new object[] { spr_center[i]});


                m_jewelBagPanel.SetItem(itemlist[i]);   
            }
            m_jewelBagPanel.SetItem(m_newItemData);

            // The first fused item is always counted once, before any repeats.
            AddTransformAward( m_newItemData.ItemID,m_newItemData.Quality, 1);

            if (checkbox_multi.IsChecked)
            {
                ItemData item = null;
                // MultiTransfer is called until it returns false, and each call that yields an
                // item adds it to the awards, so with the box checked one click can fuse many
                // times.
                while (SingletonObject<TransformManager>.GetInst().MultiTransfer(m_recordItemList, ref item))
                {
                    if (item != null)
                    {
                        AddTransformAward(item.ItemID, item.Quality, 1);
                    }
                }
                m_jewelBagPanel.Refresh(true);
            }

            //合成成功
            UIEffectContent uContent = HolderManager.m_UIEffectHolder.GetStaticInfo(10002701);
            if (uContent != null && uContent.Time > 0f)
            {
                SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(uContent.Time, SuccessEffectOver);
            }

            SingletonObject<CMusicManager>.GetInst().CreateUISound(2954u);

            // Rechecking disables the button, because the three material slots are now empty.
            CheckMaterial();
        
        }
    }

    /// <summary>
    /// Callers always pass 1 and a new entry starts at 1, so three repeats producing item 40001
    /// leave one entry with num 3; the quality of the first occurrence is kept.
    /// </summary>
    void AddTransformAward(int itemID, byte quality, int num)
    {
        //相同的 需要合并
        bool merge = false;
        for (int i = 0, count = m_getAwardItemList.Count; i < count; i++)
        {
            if (m_getAwardItemList[i].itemID == itemID)
            {
                m_getAwardItemList[i].num += num;
                merge = true;
            }
        }
        if (!merge)
        {
            //　添加一个新的
            TransformAward newaward = new TransformAward();
            newaward.itemID = itemID;
            newaward.quality = quality;
            newaward.num = 1;
            m_getAwardItemList.Add(newaward);
        }
    }
    //加载成功加速特效
    void LoadSuccessEffectCompleted(params object[] args)
    {
        // args[0] is the slot sprite passed when the particle was created; the effect is drawn one
        // depth above it, centred and at half scale.
        CSprite sprite = args[0] as CSprite;
        if(sprite != null && sprite.EffectObj != null && sprite.EffectObj.EffectObj != null)
        {
            UIParticleRenderQuquq render = sprite.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if(render == null)
            {
                render = sprite.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            render.Depth = sprite.Depth + 1;
            sprite.EffectObj.EffectObj.transform.localPosition = Vector3.zero;
            sprite.EffectObj.EffectObj.transform.localScale = new Vector3(0.5f, 0.5f, 1f);

            // Each material slot gets its own fixed rotation for the effect; any other index keeps
            // the prefab's rotation.
            switch(sprite.Index)
            {
                case "0":
                    sprite.EffectObj.EffectObj.transform.rotation=Quaternion.Euler(new Vector3(0f, 0f, 57.6f));
                    break;
                case "1":
                    sprite.EffectObj.EffectObj.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 178.86f));
                    break;
                case "2":
                    sprite.EffectObj.EffectObj.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 297.14f));
                    break;
            }
        }
    }

    //合成特效结束
    void SuccessEffectOver(params object[] args)
    {
        // Plays the result-slot effect; its load callback is what finally shows the new item and
        // the awards.
        tex_jewel[3].ReleaceParticle();
        tex_jewel[3].CreateParticle(10001601, LoadComposeEffectCompleted, new object[] { tex_jewel[3] });

        SingletonObject<CMusicManager>.GetInst().CreateUISound(1303u);
    }
    //炼化特效播放完毕
    void LoadComposeEffectCompleted(params object[] args)
    {
        CUITexture ctx = tex_jewel[3];
        if (ctx != null && ctx.EffectObj != null && ctx.EffectObj.EffectObj != null)
        {
            UIParticleRenderQuquq render = ctx.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (render == null)
            {
                render = ctx.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            render.Depth = ctx.Depth + 1;

            ctx.EffectObj.EffectObj.transform.localPosition = new Vector3(-0.28f, -0.78f, 0f);
            ctx.EffectObj.EffectObj.transform.rotation=Quaternion.Euler(new Vector3(0f,0f,-6.2f));
            ctx.EffectObj.EffectObj.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        // Slot 3 gets a selection with no bag element, so clearing it later unlocks nothing.
        if (m_newItemData != null)
        {
            TransformSelect newtrans = new TransformSelect();
            newtrans.selectElement = null;
            newtrans.data = m_newItemData;
            SetItem(3, newtrans);
        }

        // Shows one popup per distinct awarded item, with its merged count.
        for (int i = 0, count = m_getAwardItemList.Count; i < count; i++)
        {
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(m_getAwardItemList[i].itemID, m_getAwardItemList[i].quality, m_getAwardItemList[i].num);
        }
    }

    /// <summary>
    /// Clicking any occupied slot, the result slot included, empties it and rechecks the button;
    /// clicks on empty slots are ignored.
    /// </summary>
    void OnClickJewel(CUITexture texture = null)
    {
        int iIndex = MyConvert_Convert.ToInt32(texture.Index);
        if (m_transferItemDict.ContainsKey(iIndex))
        {
            SetItem(iIndex, null);
            

            CheckMaterial();
        }

    }
   
    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();         //立即设置界面文字描述信息
        Common.SetStaticLabel(panel, "(Label)odds", 5800001);
        Common.SetStaticLabel(panel, "(Label)hecheng", 5800002);
        Common.SetStaticLabel(panel, "(Label)multi", 5800005);
    }

    private void OnClickBack(CButton button = null)
    {
        Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    /// <summary>
    /// Blurs what the orthographic UI camera renders while the panel is open; Close turns the blur
    /// off.
    /// </summary>
    public override void OpenEffect()
    {
        UnityEngine.Camera  camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != camera)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera, 1, 3, 0.25f));
        }
    }

    //接收一个材料
    public bool SetSelectItem(ItemElement element)
    {
        // Puts a bag element into the first empty material slot and returns whether it was
        // accepted. It refuses null input, full slots, and a stack already used as many times as
        // its Num: a stack of 2 already in slots 0 and 1 counts 2, and 2 >= 2 rejects a third use.
        if (element == null || element.packItemInfo == null)
        {
            return false;
        }
        ItemData data = element.packItemInfo;

        int emptypos = GetEmptyPos();
        if (emptypos == -1)
        {
            return false;
        }

        if (data == null)
        {
            return false;
        }
        int num = 0;
        foreach (KeyValuePair<int, TransformSelect> kv in m_transferItemDict)
        {
            // Stacks are matched by gameDataStr, and the result slot is left out of the count.
            if (kv.Value.data != null && kv.Value.data.gameDataStr == element.packItemInfo.gameDataStr && kv.Key != 3)
            {
                num++;
            }
        }
        if (num >= element.packItemInfo.Num)
        {
            return false;
        }

        TransformSelect ts = new TransformSelect();
        ts.selectElement = element;
        ts.data = data;

        SetItem(emptypos, ts);
        // Any earlier result is cleared once new material goes in.
        SetItem(3, null);

        CheckMaterial();

        return true;
    }

    public void SetCancelItem(ItemElement element)
    {
        if (element == null || element.packItemInfo == null)
        {
            return;
        }

        foreach (KeyValuePair<int, TransformSelect> kv in m_transferItemDict)
        {
            // The cast makes this a plain reference comparison, so only the slot holding this
            // exact element matches.
            if (kv.Value.selectElement == element)
            {
                SetItem(kv.Key, null);
                CheckMaterial();
                // SetItem removes the key from the dictionary being enumerated, so the loop must
                // stop here; continuing would throw.
                break;
            }
        }
    }

    //设置材料位置
    void SetItem(int pos, TransformSelect select)
    {
        // Fills the slot when select carries data and empties it otherwise. Item IDs are routed by
        // their ten-millions digit: 30000123 / 10000000 = 3 reads the equipment table, 4 reads the
        // item table, and any other digit loads no icon.
        if (select != null && select.data != null)
        {
            int itemid=select.data.ItemID;

            if (itemid/10000000==(int)eGoodsType.Equip)
            {
                EquipContent equip = HolderManager.m_EquipHolder.GetStaticInfo(itemid);
                if (equip != null)
                {
                    UITool.LoadIconTexture(tex_jewel[pos], equip.ModelLoader.Icon, eResType.ItemOrEquip);
                }
                // Quality is 1-based here; subtracting 1 and clamping at 0 maps quality 0 or 1 to
                // the first frame, 2 to the second, and so on.
                int quality = select.data.Quality - 1;
                quality = quality < 0 ? 0 : quality;
                spr_quality[pos].spriteName = DEFINE.TRANSFORM_QUALITY_FLOOR[quality];
            }
            else if(itemid/10000000==(int)eGoodsType.Item)
            {
                ItemContent item = HolderManager.m_ItemHolder.GetStaticInfo(itemid);
                if (item!=null)
                {
                    UITool.LoadIconTexture(tex_jewel[pos], item.m_icon, eResType.ItemOrEquip);
                    // Unlike equipment, the frame here comes from the table's quality rather than
                    // the instance's, and it is set only when the table entry exists.
                    int quality = item.Quality - 1;
                    quality = quality < 0 ? 0 : quality;
                    spr_quality[pos].spriteName = DEFINE.TRANSFORM_QUALITY_FLOOR[quality];
                }
            }

            // The selection is added only when the slot has no entry yet; an occupied slot keeps
            // its stored selection and only its icon and frame change.
            if (!m_transferItemDict.ContainsKey(pos))
            {
                m_transferItemDict.Add(pos, select);
            }
        }
        else
        {
            tex_jewel[pos].texture = null;
            spr_quality[pos].spriteName = DEFINE.TRANSFORM_QUALITY_FLOOR[0];
            //根据pos删除容器里的物品
            if (m_transferItemDict.ContainsKey(pos))
            {
                if (m_transferItemDict[pos].selectElement != null)
                {
                    // Releases the bag element's selection lock before the entry is dropped.
                    m_transferItemDict[pos].selectElement.SetSetectLock(false);
                }
                m_transferItemDict.Remove(pos);   
            }
        }
    }

    /// <summary>
    /// Returns the lowest free material slot, or -1 when slots 0 to 2 are all taken; slot 3 is
    /// never offered.
    /// </summary>
    int GetEmptyPos()
    {
        for (int i = 0; i < 3; i++)
        {
            if (!m_transferItemDict.ContainsKey(i))
            {
                return i;
            }
        }
        return -1;
    }
    //刷新界面
    protected override void UpdatePanel()
    {
        // Each opening starts from empty slots, then the bag refreshes, the button is priced, and
        // the circle effect starts on center sprite 3.
        base.UpdatePanel();
        OpenEffect();
        Reuse();
        if (m_jewelBagPanel != null)
        {
            m_jewelBagPanel.UpdatePanel();
        }
        CheckMaterial();
        spr_center[3].CreateParticle(10001101, LoadFazhenCompleted);
    }
    //加载法阵完成
    void LoadFazhenCompleted(params object[] args)
    {
        // Drawn one depth below its sprite so that it sits behind the slots, then offset, turned
        // and scaled five times.
        CSprite cs = spr_center[3];
        if (cs != null && cs.EffectObj != null && cs.EffectObj.EffectObj != null)
        {
            UIParticleRenderQuquq render = cs.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (render == null)
            {
                render = cs.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            render.Depth = cs.Depth - 1;
            cs.EffectObj.EffectObj.transform.localPosition = new Vector3(10.17f, 5.6f, 0f);
            cs.EffectObj.EffectObj.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, -6.2f));
            cs.EffectObj.EffectObj.transform.localScale = new Vector3(5f, 5f, 1f);
        }       
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        //关闭 高斯模糊
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
        if (m_jewelBagPanel != null)
        {
            m_jewelBagPanel.Close();
        }
        // Reuse clears the slots and the circle effect so the next opening starts blank.
        Reuse();
    }

    public bool CheckMaterial()
    {
        //判断是否可以合成
        bool canhecheng = true;

        int gold = SingletonObject<TransformManager>.GetInst().TransformGold();
        if (SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold < gold)
        {
            // When gold is short, the price is wrapped in an NGUI color tag so that it stands out.
            lab_price.Text = string.Format("[ff2222]{0}[-]", gold);
            canhecheng = false;
        }
        else
        {
            lab_price.Text = gold.ToString();
        }
        if (GetEmptyPos() != -1)
        {
            canhecheng = false;
        }

        // Greys the button and blocks its events together, so a disabled button cannot be clicked.
        btn_hecheng.SetGrayscale(!canhecheng);
        btn_hecheng.EnabledEvent(canhecheng);

        return canhecheng;
    }
    //重置
    void Reuse()
    {
        // Resets the icons and quality frames of all four slots, then drops the selections,
        // releases the circle effect, unchecks repeat and forgets the recorded recipe.
        for (int i = 0; i < 4; i++)
        {
            tex_jewel[i].texture = null;
            spr_quality[i].spriteName = DEFINE.TRANSFORM_QUALITY_FLOOR[0];
        }
        m_transferItemDict.Clear();
        spr_center[3].ReleaceParticle();

        checkbox_multi.IsChecked = false;
        m_recordItemList.Clear();
    }
}
