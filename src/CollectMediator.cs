/*
 * Shows the collection screen: one tab per race, the collection entries of the selected race, and
 * the summed attribute bonuses from every collected entry. UpdatePanel runs Init, which builds the
 * race tabs and then calls CheckTotal for the totals. Checking a tab calls onStateChange, which
 * releases the old entries and counts how many entries belong to the new race. Update then builds
 * those entries one per tick, so a long list is spread over several frames. Release tears down the
 * entries and tabs, and CheckRedPoint lets other code refresh one race tab's red point.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectMediator : ResourceMediator
{
    private UIScrollView m_titleScrollView;
    private UIScrollView m_collectScrollview;

    //按钮
    private CButton btn_back;

    //标签
    private CLabel lab_attr;
    private CLabel lab_total;

    //组件
    private CDynamicComponent m_raceComponent;
    private CDynamicComponent m_collectComponent;
    private CDynamicComponent m_totalComponent;

    //成员变量
    private Dictionary<int, CollectComponent> m_collectDict = new Dictionary<int, CollectComponent>();
    private CUITexture tex_bg;
    private List<CollectTitleComponent> m_titleList = new List<CollectTitleComponent>();

    /// <summary>
    /// creatTime, createCount, maxCount and isComponent together drive the staggered build in
    /// Update. onStateChange resets all four and raises isComponent, and Update lowers it once
    /// createCount reaches maxCount.
    /// </summary>
    private float creatTime = 0.0f;
    private int createCount = 0;//当前创建数量
    private bool isComponent = false;
    private int maxCount = 0;//组件创建最大数量

    /// <summary>
    /// Holds the race of the checked tab, parsed from the checkbox Index. Update builds only the
    /// entries whose Race equals this value.
    /// </summary>
    private byte m_byPhypleType = 0;
    public CollectMediator()
        : base("panel_ui_collect", true, false, new string[] { "component_collect_attr", "component_collect_unlock", "component_collect_lock", "component_collect", "component_collect_select" })
    {
    }

    // 增加鼠标事件
    protected override void AddEvent()
    {
        base.AddEvent();
        btn_back = panel.GetElementBase("(Button)back") as CButton;
        btn_back.SetClickDelegate(OnClickClose);

        tex_bg = panel.GetElementBase("(Texture)texttipsbg") as CUITexture;
        m_raceComponent = panel.GetElementBase("(DynamicComponent)racecomponent") as CDynamicComponent;
        m_collectComponent = panel.GetElementBase("(DynamicComponent)collectcomonent") as CDynamicComponent;

        lab_attr = panel.GetElementBase("(Label)total") as CLabel;
        m_totalComponent = panel.GetElementBase("(DynamicComponent)collecttotalattrs") as CDynamicComponent;

        lab_total = panel.GetElementBase("(Label)total") as CLabel;

        // The scroll views are the parents of the dynamic components. The title scroll view is
        // handed to each race tab so that dragging a tab scrolls the race list.
        m_titleScrollView = m_raceComponent.ElementObj.transform.parent.GetComponent<UIScrollView>();
        m_collectScrollview = m_collectComponent.ElementObj.transform.parent.GetComponent<UIScrollView>();
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)race", 3800009);
        Common.SetStaticLabel(panel, "(Label)choiceequip", 5200003);
    }

    // 更新界面
    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public, null, false);
        OpenEffect();
        Init();
    }

    /// <summary>
    /// 开启模糊效果
    /// </summary>
    public override void OpenEffect()
    {
        Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != camera)
        {
            ImageEffectParam param = new ImageEffectParamFastBlur(camera, 1, 3f, 0.25f, false, 0f);
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(param, 8);
        }
    }
    public void CloseEffect()
    {
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }
    /// <summary>
    /// 初始化头部
    /// </summary>
    private void Init()
    {
        // Clears both lists and the tab list before rebuilding, so opening the panel again does
        // not stack a second set of tabs.
        m_collectComponent.ClearItem();
        m_raceComponent.ClearItem();
        m_titleList.Clear();
        int titleIndex = 0;
        var dict = HolderManager.m_CollectLockHolder.GetDict();
        foreach (var item in dict)
        {
            CollectTitleComponent component = new CollectTitleComponent(m_raceComponent,m_titleScrollView, item.Value.Race, onStateChange);
            component.SetPhyple(item.Value);
            component.SetLock(false);
            m_titleList.Add(component);
            // Setting this false keeps the toggle group from being left with no tab selected.
            component.optionCanBeNone = false;
            // Only the first dictionary entry starts checked, so the screen opens on that race.
            if (titleIndex == 0)
            {
                component.IsChecked = true;//默认第一个是选中的
            }
            titleIndex++;
        }

        m_raceComponent.RepositionNow();
        CheckTotal();
    }

    /// <summary>
    /// 检查总属性
    /// </summary>
    public void CheckTotal()
    {
        m_totalComponent.ClearItem();
        List<CollectData> dataList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.CollectData;
        CollectContent content;
        
        // Maps each attribute type to its running total across every collected entry.
        Dictionary<int, int> attrList = new Dictionary<int,int>();//attrType,attrValue
        for (int i = 0, max = dataList.Count; i < max; i++)
        {
            int quality = dataList[i].Quality;
            content = HolderManager.m_CollectHolder.GetStaticInfo(dataList[i].CollectID);
            if (content != null)
            {
                // The entry's quality picks which attribute set of its static content is added. A
                // quality outside these cases adds nothing, and an entry with no static info is
                // skipped.
                switch ((eItemQuality)quality)
                {
                    case eItemQuality.Normal:
                        SingletonObject<SkillManager>.GetInst().InsertTechAttr(ref attrList, content.WhiteAttr,1);
                        break;
                    case eItemQuality.Green:
                        SingletonObject<SkillManager>.GetInst().InsertTechAttr(ref attrList, content.GreenAttr,1);
                        break;
                    case eItemQuality.Blue:
                        SingletonObject<SkillManager>.GetInst().InsertTechAttr(ref attrList, content.BlueAttr,1);
                        break;
                    case eItemQuality.Purple:
                        SingletonObject<SkillManager>.GetInst().InsertTechAttr(ref attrList, content.PurpleAttr,1);
                        break;
                    case eItemQuality.Gold:
                        SingletonObject<SkillManager>.GetInst().InsertTechAttr(ref attrList, content.GoldAttr,1);
                        break;
                    case eItemQuality.DarkGold:
                        SingletonObject<SkillManager>.GetInst().InsertTechAttr(ref attrList, content.OrangeAttr, 1);
                        break;
                    case eItemQuality.Red:
                        SingletonObject<SkillManager>.GetInst().InsertTechAttr(ref attrList, content.RedAttr, 1);
                        break;
                }
            }
        }
        foreach (var item in attrList)
        {
            // Totals are divided by 100 for display, so a summed value of 250 shows as "+ 2.5%".
            string attrText = Common.GetAttrString((eTechAttr)item.Key) + " + " + (item.Value / 100.0f) + "%";
            CollectAttrComponent component = new CollectAttrComponent(m_totalComponent, attrText);
        }
        m_totalComponent.RepositionNow();

        // The header text appears only when at least one attribute was summed. Otherwise it is
        // blanked.
        if (attrList.Count > 0)
        {
            lab_total.Text = Common.GetText(5200015);
        }
        else
        {
            lab_total.Text = string.Empty;
        }
    }
    private void onStateChange(CCheckbox checkBox, bool state)
    { 
        // Only the newly checked tab does any work. The unchecked call from the tab being left is
        // ignored.
        if (state)
        {
            // The Index is the race number as a string, written by CollectTitleComponent, and it
            // is converted back to a byte here.
            m_byPhypleType = MyConvert_Convert.ToByte(checkBox.Index);
            //点击某个种族,逐帧创建,避免假死
            m_collectComponent.ClearItem();
            creatTime = 0.0f;
            createCount = 0;
            maxCount = 0;
            isComponent = true;//打开组件创建开关
            var collects = m_collectDict;
            // Each old entry is released before the dictionary is cleared, so no component of the
            // previous race survives.
            foreach (var item in collects)
            {
                item.Value.Release();
            }
            m_collectDict.Clear();

            var dict = HolderManager.m_CollectHolder.GetDict();
            // Counts the entries of the chosen race. That count is the target at which Update
            // stops building.
            foreach (var item in dict)
            {
                if (item.Value.Race == m_byPhypleType)
                {
                    maxCount++;
                }
            }
        }
    }
    public override void Update()
    {
        base.Update();
        if (isComponent)
        {
            creatTime += Time.deltaTime;
            // One entry is built each time 0.1 seconds have built up. For a race with 3 entries,
            // builds happen at about 0.1, 0.2 and 0.3 seconds, and the fourth tick ends the run.
            if (creatTime >= 0.1f)
            {
                // The stop check runs before any building, so finishing costs one extra tick.
                // Finishing also re-enables the back button and takes its grey tint off.
                if (createCount >= maxCount)
                {
                    isComponent = false;
                    btn_back.EnabledEvent();
                    btn_back.SetGrayscale(false);
                    return;
                }
                creatTime = 0.0f;
                var dict = HolderManager.m_CollectHolder.GetDict();
                foreach (var item in dict)
                {
                    // Takes the first entry of the race that is not yet built. The ContainsKey
                    // test prevents duplicates, and the break below limits each tick to one entry.
                    if (item.Value.Race == m_byPhypleType && !m_collectDict.ContainsKey(item.Key))
                    {
                        CollectComponent collectComponent = new CollectComponent(m_collectComponent);
                        collectComponent.SetInfo(item.Key, true);
                        m_collectDict.Add(item.Key, collectComponent);
                        // The grid is repositioned and the scroll view reset after every single
                        // addition, so each new entry is laid out at once.
                        m_collectComponent.RepositionNow();
                        m_collectScrollview.ResetPosition();
                        createCount++;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 点击返回按钮
    /// </summary>
    /// <param name="button"></param>
    private void OnClickClose(CButton button=null)
    {
        // Close also ends the blur effect before the home screen is opened.
        Close(null);
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }
    // 关闭界面
    public override void Close(CButton source = null)
    {
        base.Close();
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
    }
    // 释放界面资源
    protected override void Release()
    {
        base.Release();
        
        m_collectScrollview.ResetPosition();
        m_collectComponent.ClearItem();
        m_totalComponent.ClearItem();
        m_raceComponent.ClearItem();

        var collects = m_collectDict;
        foreach (var item in collects)
        {
            item.Value.Release();
        }
        m_collectDict.Clear();
        for (int i = 0; i < m_titleList.Count; i++)
        {
            // optionCanBeNone is set to true first so that unchecking every tab is allowed inside
            // the group.
            m_titleList[i].optionCanBeNone = true;
            m_titleList[i].IsChecked = false;
        }
        m_titleList.Clear();
    }

    /// <summary>
    /// 检查种族页签的红点
    /// </summary>
    /// <param name="byRace"></param>
    public void CheckRedPoint(byte byRace)
    {
        // Refreshes only the first tab whose race matches. A race with no tab does nothing.
        for (int i = 0; i < m_titleList.Count; i++)
        {
            if (m_titleList[i].PhyleType == byRace)
            {
                m_titleList[i].CheckRedPoint();
                break;
            }
        }
    }
}
