/*
 * The relic screen: the relic the talent road has given the player (GodRoadManager), its three gem
 * holes (red, green, yellow) and what filling them up earns. Each hole shows its current stage
 * (ReliceTechHolder), the experience towards the next one and how many of its gems the bag holds;
 * its upgrade button feeds the gems the next stage still needs into the hole through ReliceManager
 * and takes them out of the bag, and a gem flies from the hole's icon into the relic (GemComponent).
 * The relic's model turns on the screen and can be spun with a drag (RelicsSpinWithMouse). Back
 * returns to the home screen.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hole index 0, 1 and 2 stands for red, green and yellow everywhere in this class. It picks the
/// array slot, the saved stage and experience fields, the relic's first stage and cost item. It is
/// also cast straight to EnumGemHoleType and GemComponent.Type.
/// </summary>
public class RelicsMediator : ResourceMediator
{
    private const int HOLE_COUNT = 3;

    private CButton btn_back;
    private CLabel lab_name;
    private CLabel lab_fullDescribe;
    /// <summary>
    /// One widget per hole, filled by AddEvent from elements whose names end in the hole index plus
    /// one, so hole 0 uses "gem1".
    /// </summary>
    private CUITexture[] tex_gems = new CUITexture[HOLE_COUNT];
    private CLabel[] lab_gemNums = new CLabel[HOLE_COUNT];
    private CLabel[] lab_describes = new CLabel[HOLE_COUNT];
    private CLabel[] lab_exps = new CLabel[HOLE_COUNT];
    private CProgressBar[] progress_exps = new CProgressBar[HOLE_COUNT];
    private CButton[] btn_ups = new CButton[HOLE_COUNT];

    private ReliceContent m_reliceContent;
    private ReliceLoad m_reliceLoad = new ReliceLoad();
    /// <summary>
    /// Added to the panel's "relic" child in AddEvent; its target is also the parent that
    /// UpdatePanel loads the relic model under.
    /// </summary>
    private RelicsSpinWithMouse m_spin;
    private CDynamicComponent m_gemComponent;
    /// <summary>
    /// Gem flights still running. Update advances them and releases and drops each one whose Update
    /// returns true.
    /// </summary>
    private List<GemComponent> m_gemList = new List<GemComponent>();

    public RelicsMediator()
        : base("panel_ui_relics", true, true)
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        // Each element is found by its panel name, with its kind in brackets; the as-cast gives
        // null if the element is of another type.
        btn_back = panel.GetElementBase("(Button)back", true) as CButton;
        btn_back.SetClickDelegate(OnClickBack);
        lab_name = panel.GetElementBase("(Label)name", true) as CLabel;
        lab_fullDescribe = panel.GetElementBase("(Label)fulldescribe", true) as CLabel;
        m_gemComponent = panel.GetElementBase("(DynamicComponent)gem", true) as CDynamicComponent;
        GameObject relic = panel.FindChild("relic");
        m_spin = relic.AddComponent<RelicsSpinWithMouse>();
        m_spin.target = relic.transform;
        for (int i = 0; i < HOLE_COUNT; i++)
        {
            string suffix = (i + 1).ToString();
            tex_gems[i] = panel.GetElementBase("(Texture)gem" + suffix, true) as CUITexture;
            lab_gemNums[i] = panel.GetElementBase("(Label)gemnum" + suffix, true) as CLabel;
            lab_describes[i] = panel.GetElementBase("(Label)describe" + suffix, true) as CLabel;
            lab_exps[i] = panel.GetElementBase("(Label)exp" + suffix, true) as CLabel;
            progress_exps[i] = panel.GetElementBase("(ProgressBar)exp" + suffix, true) as CProgressBar;
            btn_ups[i] = panel.GetElementBase("(Button)up" + suffix, true) as CButton;
            // The hole index is stored on the button as text, and OnClickUp reads it back with
            // MyConvert_Convert.ToInt32, so one handler serves all three buttons.
            btn_ups[i].Index = i.ToString();
            btn_ups[i].SetClickDelegate(OnClickUp);
        }
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)title", 4400012);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        int reliceID = SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.Relice);
        m_reliceContent = HolderManager.m_ReliceHolder.GetStaticInfo(reliceID);
        // Called even when the id has no record, because ReliceLoad then only removes the model
        // shown before.
        m_reliceLoad.ReloadRelice(reliceID, m_spin.target);
        if (m_reliceContent == null)
        {
            lab_name.Text = string.Empty;
            lab_fullDescribe.Text = string.Empty;
            for (int i = 0; i < HOLE_COUNT; i++)
            {
                SetHoleEmpty(i);
            }
            return;
        }
        lab_name.Text = Common.GetText(m_reliceContent.nName);
        lab_fullDescribe.Text = Common.GetTextS((uint)m_reliceContent.nFullDescribeID, m_reliceContent.FullDescribeArgs.ToArray());
        // The full description turns green once ReliceManager reports every hole full, and stays
        // grey before that.
        lab_fullDescribe.SetColor(SingletonObject<ReliceManager>.GetInst().IsAllFull() ? Color.green : Color.gray);
        for (int i = 0; i < HOLE_COUNT; i++)
        {
            UpdateHole(i);
        }
    }

    private void SetHoleEmpty(int hole)
    {
        lab_gemNums[hole].Text = string.Empty;
        lab_describes[hole].Text = string.Empty;
        lab_exps[hole].Text = string.Empty;
        progress_exps[hole].SetValue(0f);
        // Greyed and with its events off, so a hole without a stage cannot be clicked.
        btn_ups[hole].SetGrayscale(true);
        btn_ups[hole].EnabledEvent(false);
    }

    private void UpdateHole(int hole)
    {
        ReliceTechContent techContent = GetTechContent(hole);
        int costItem = GetCostItem(hole);
        int exp = GetExp(hole);

        ItemContent gemContent = HolderManager.m_ItemHolder.GetStaticInfo(costItem);
        if (gemContent != null)
        {
            // The icon is loaded before the stage check, so a hole with no stage still shows its
            // gem icon; SetHoleEmpty then blanks the gem count again.
            UITool.LoadIconTexture(tex_gems[hole], gemContent.m_icon, eResType.ItemOrEquip, null, true);
        }
        int gemNum = SingletonObject<ItemManager>.GetInst().GetItemNum(costItem);
        lab_gemNums[hole].Text = gemNum.ToString();

        if (techContent == null)
        {
            SetHoleEmpty(hole);
            return;
        }
        lab_describes[hole].Text = Common.GetTextS((uint)techContent.nDescribeID, techContent.DescribeArgs.ToArray());
        lab_exps[hole].Text = exp + "/" + techContent.nNeedExp;
        // A stage that needs 0 experience shows a full bar instead of dividing by zero. For
        // example, 30 of 120 gives the text "30/120" and a bar value of 0.25.
        progress_exps[hole].SetValue(techContent.nNeedExp > 0 ? (float)exp / techContent.nNeedExp : 1f);

        // A hole is full only on its last stage (next id 0) once its experience is reached. Before
        // that, the button works whenever the bag holds at least one gem.
        bool bFull = techContent.nNextID == 0 && exp >= techContent.nNeedExp;
        bool bCanUp = gemNum > 0 && !bFull;
        btn_ups[hole].SetGrayscale(!bCanUp);
        btn_ups[hole].EnabledEvent(bCanUp);
    }

    private void OnClickUp(CButton button)
    {
        if (m_reliceContent == null)
        {
            return;
        }
        // Stage and bag count are read again at click time, so a click does nothing when the hole
        // has no stage or the bag has no gem.
        int hole = MyConvert_Convert.ToInt32(button.Index);
        ReliceTechContent techContent = GetTechContent(hole);
        int costItem = GetCostItem(hole);
        int gemNum = SingletonObject<ItemManager>.GetInst().GetItemNum(costItem);
        if (techContent == null || gemNum <= 0)
        {
            return;
        }

        stGemConsumeInfo consume = new stGemConsumeInfo();
        consume.uiGemId = (uint)costItem;
        // Feeds only what the stage still lacks. With 30 of 120 experience, 50 gems in the bag
        // feed 50, while 200 gems feed 90.
        consume.nNum = Mathf.Min(gemNum, techContent.nNeedExp - GetExp(hole));
        List<stGemConsumeInfo> consumeList = new List<stGemConsumeInfo>();
        consumeList.Add(consume);

        int newTechID = 0;
        int exp = 0;
        SingletonObject<ReliceManager>.GetInst().RequestUpRelice(m_reliceContent, techContent, (EnumGemHoleType)hole, ref newTechID, ref exp, consumeList);
        // The same count sent in the request is taken out of the bag. The hole's icon then starts
        // a gem flight into the relic, which Update drives.
        SingletonObject<ItemManager>.GetInst().CostItem(costItem, consume.nNum);
        GemComponent gem = new GemComponent(m_gemComponent, tex_gems[hole]);
        gem.Init((GemComponent.Type)hole);
        m_gemList.Add(gem);
        // The manager recomputes the stat card before it saves the new stage; the stage counts now.
        SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
        // Redraws every hole from the saved stage and experience. This also greys the button once
        // the bag is empty or the hole is full.
        UpdatePanel();
    }

    /// <summary>
    /// The stage a hole is at: the saved stage, or the relic's first stage of that hole.
    /// </summary>
    private ReliceTechContent GetTechContent(int hole)
    {
        // Needs a loaded relic record; both callers return earlier when m_reliceContent is null. A
        // hole outside 0 to 2 keeps both ids at 0.
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        int techID = 0;
        int firstTechID = 0;
        switch (hole)
        {
            case 0:
                techID = avatarData.ReliceRedLevel;
                firstTechID = m_reliceContent.nFirstTechID;
                break;
            case 1:
                techID = avatarData.ReliceGreenLevel;
                firstTechID = m_reliceContent.nSecondTechID;
                break;
            case 2:
                techID = avatarData.ReliceYellowLevel;
                firstTechID = m_reliceContent.nThirdTechID;
                break;
        }
        ReliceTechContent techContent = HolderManager.m_ReliceTechHolder.GetStaticInfo(techID);
        if (techContent == null)
        {
            // A saved id with no record falls back to the relic's first stage for that hole. That
            // id is then written to the avatar, so later reads find it directly.
            techContent = HolderManager.m_ReliceTechHolder.GetStaticInfo(firstTechID);
            if (techContent != null)
            {
                SetTechID(hole, firstTechID);
            }
        }
        return techContent;
    }

    private void SetTechID(int hole, int techID)
    {
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        switch (hole)
        {
            case 0:
                avatarData.ReliceRedLevel = techID;
                break;
            case 1:
                avatarData.ReliceGreenLevel = techID;
                break;
            case 2:
                avatarData.ReliceYellowLevel = techID;
                break;
        }
    }

    private int GetCostItem(int hole)
    {
        if (m_reliceContent == null)
        {
            return 0;
        }
        // The default branch serves hole 2 and any other index. With no relic loaded the cost item
        // is 0, and that 0 is what the icon lookup and the bag count receive.
        switch (hole)
        {
            case 0:
                return m_reliceContent.nFirstCostItem;
            case 1:
                return m_reliceContent.nSecondCostItem;
            default:
                return m_reliceContent.nThirdCostItem;
        }
    }

    private int GetExp(int hole)
    {
        AvatarData avatarData = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        // As in GetCostItem, every index other than 0 and 1 reads the yellow hole's experience.
        switch (hole)
        {
            case 0:
                return avatarData.ReliceRedExp;
            case 1:
                return avatarData.ReliceGreenExp;
            default:
                return avatarData.ReliceYellowExp;
        }
    }

    public override void Update()
    {
        base.Update();
        // Walks backwards so that RemoveAt does not shift an entry that has not been visited yet
        // onto an index already passed.
        for (int i = m_gemList.Count - 1; i >= 0; i--)
        {
            if (m_gemList[i].Update())
            {
                m_gemList[i].Release();
                m_gemList.RemoveAt(i);
            }
        }
    }

    protected override void Release()
    {
        base.Release();
        // Removes the relic model and every gem still in flight, so the screen holds none of them
        // the next time it opens.
        m_reliceLoad.Release();
        foreach (GemComponent gem in m_gemList)
        {
            gem.Release();
        }
        m_gemList.Clear();
    }

    private void OnClickBack(CButton button)
    {
        Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }
}
