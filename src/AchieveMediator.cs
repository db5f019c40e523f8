/*
 * The achievements screen: one row per AchieveHolder achievement with its name, its goal, the
 * progress saved so far and its award. A finished achievement whose award has not been taken
 * shows an enabled award button; taking it grants the award item, marks the award taken (saved)
 * and greys the button. Back returns to the home screen.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds one row per achievement every time the panel updates. Each build reads the static table
/// and the saved AchieveData list afresh, with nothing cached between builds. Each award button
/// stores its achievement key as its Index string, so the single OnClickAward handler can read the
/// key back. Before granting, OnClickAward checks again that the achievement is finished, that its
/// award has not been taken and that the bag has room. UpdateAwardButton is the one place that sets
/// a button's grey look and click state, both when rows are built and after an award is taken.
/// </summary>
public class AchieveMediator : ResourceMediator
{
    private CButton btn_back;
    private CDynamicComponent m_achieveComponent;

    public AchieveMediator()
        : base("panel_ui_achieve", true, true, new string[] { "component_achieve" })
    {
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        btn_back = panel.GetElementBase("(Button)back", true) as CButton;
        btn_back.SetClickDelegate(OnClickBack);
        m_achieveComponent = panel.GetElementBase("(DynamicComponent)achieve", true) as CDynamicComponent;
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)title", 2300001);
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();
        // The list is rebuilt on every panel update, after the base update has run.
        InitAchieveList();
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        // The rows are dropped after the base close, so the next open starts from an empty list
        // that InitAchieveList fills again.
        m_achieveComponent.ClearItem();
    }

    private void InitAchieveList()
    {
        // Cleared first so that repeated UpdatePanel calls do not add a second set of rows.
        m_achieveComponent.ClearItem();
        foreach (KeyValuePair<int, AchieveContent> kvp in HolderManager.m_AchieveHolder.GetDict())
        {
            AchieveContent content = kvp.Value;
            CPanel item = m_achieveComponent.AddItem("component_achieve", true);

            CLabel lab_name = item.GetElementBase("(Label)name", true) as CLabel;
            lab_name.Text = Common.GetText(content.Name);
            CLabel lab_describe = item.GetElementBase("(Label)describe", true) as CLabel;
            lab_describe.Text = Common.GetTextS((uint)content.Describe, content.UnLockArg);

            AchieveData data = GetAchieveData(content.Key);
            // With no saved data yet, the achievement counts as having progress 0.
            int process = data != null ? data.Process : 0;
            CLabel lab_process = item.GetElementBase("(Label)process", true) as CLabel;
            // Shown progress is capped at the goal: a Level achievement with goal 30 and a stored
            // hero level of 37 reads 30/30.
            lab_process.Text = Mathf.Min(process, content.UnLockArg) + "/" + content.UnLockArg;

            CUITexture tex_award = item.GetElementBase("(Texture)awardicon", true) as CUITexture;
            ItemContent awardContent = HolderManager.m_ItemHolder.GetStaticInfo(content.Award);
            // The icon is loaded only when the award has an item row; otherwise the texture is
            // left untouched.
            if (awardContent != null)
            {
                UITool.LoadIconTexture(tex_award, awardContent.m_icon, eResType.ItemOrEquip, null, true);
            }

            CButton btn_award = item.GetElementBase("(Button)award", true) as CButton;
            // The achievement key travels on the button as a string and is parsed back in
            // OnClickAward.
            btn_award.Index = content.Key.ToString();
            btn_award.SetClickDelegate(OnClickAward);
            UpdateAwardButton(btn_award, content.Key, data);
        }
        // Laid out once, after all rows have been added.
        m_achieveComponent.RepositionNow(true);
    }

    private void UpdateAwardButton(CButton button, int achieveID, AchieveData data)
    {
        // Enabled only when saved data exists, the award has not been taken and the manager
        // reports the goal reached; in every other case the button is grey and does not respond.
        bool bCanGet = data != null && !data.IsGetAward && SingletonObject<AchieveManager>.GetInst().IsAchieveCompleted(achieveID);
        button.SetGrayscale(!bCanGet);
        button.EnabledEvent(bCanGet);
    }

    private AchieveData GetAchieveData(int achieveID)
    {
        List<AchieveData> achieveList = SingletonObject<AvatarDataManager>.GetInst().ForverData.AchieveList;
        for (int i = 0; i < achieveList.Count; i++)
        {
            if (achieveList[i].AchieveID == achieveID)
            {
                return achieveList[i];
            }
        }
        return null;
    }

    private void OnClickAward(CButton button)
    {
        int achieveID = MyConvert_Convert.ToInt32(button.Index);
        AchieveContent content = HolderManager.m_AchieveHolder.GetStaticInfo(achieveID);
        AchieveData data = GetAchieveData(achieveID);
        // These checks are repeated here so that a button left over from an earlier state cannot
        // grant the award twice.
        if (content == null || data == null || data.IsGetAward || !SingletonObject<AchieveManager>.GetInst().IsAchieveCompleted(achieveID))
        {
            return;
        }
        // When the bag is full, a red tip is shown and nothing changes, so the award can be taken
        // later.
        if (SingletonObject<ItemManager>.GetInst().IsBagFull(content.Award))
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920004), Color.red);
            return;
        }

        // Integer division keeps only the leading digit of the award id: 41900101 / 10000000 gives
        // 4, which is then compared with COMPONT_CHAR.EQUIP.
        if (content.Award / 10000000 == (int)COMPONT_CHAR.EQUIP)
        {
            // The equipment is created at the hero's current level.
            ItemData equipData = SingletonObject<ItemManager>.GetInst().CreateEquip(1, content.Award, SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level, false);
            SingletonObject<ItemManager>.GetInst().AddEquip(equipData);
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(equipData.ItemID, equipData.Quality, 1);
        }
        else
        {
            ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(content.Award);
            SingletonObject<ItemManager>.GetInst().AddItem(content.Award, 1);
            // A quality of 0 is shown when the item has no table row.
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(content.Award, itemContent != null ? itemContent.Quality : (byte)0, 1);
        }
        data.IsGetAward = true;
        // Greys and disables this same button once the flag is set.
        UpdateAwardButton(button, achieveID, data);
    }

    private void OnClickBack(CButton button)
    {
        Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }
}
