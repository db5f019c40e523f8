/*
 * Builds and refreshes a skill screen inside a CPanel: three ZhuDongComponent slots, six
 * BeiDongComponent slots, a tianfu icon and a skill-point label, all filled from the player's
 * SkillData list and the SkillUp holder's static records. SkillPanel.Init must run before
 * UpdatePanel. UpdatePanel recreates every slot, then routes each SkillData by its SkillType (1, 0
 * or 2) and its Pos to a slot or to the tianfu icon. Level changes are written straight into the
 * shared SkillData objects and MyAvatarData.LeftSkillPoint, then SkillPanel refreshes the point
 * label and every zhudong add-level button. Each icon button stores "skillUpId$level" in its
 * Index, and its press handler splits that string to open or close the SkillTipMediator tip. Some
 * changes are also pushed to the Avatar singleton, several of them only in the Battle state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the slot objects and throws them away on each UpdatePanel; apart from the widget references
/// found in Init and the slot lists, it keeps no skill state of its own.
/// </summary>
public class SkillPanel
{
    /// <summary>
    /// Kept so ResetLabelLanguage can find the static labels on the same panel.
    /// </summary>
    private CPanel m_panel;

    private BaseMediator m_parentMediator;

    /// <summary>
    /// Holds exactly three slots after each UpdatePanel, indexed by SkillData.Pos; UpdateSkillPoint
    /// walks this list to refresh the add-level buttons.
    /// </summary>
    List<ZhuDongComponent> m_zhudongList = new List<ZhuDongComponent>();

    /// <summary>
    /// Holds six slots after each UpdatePanel, indexed by SkillData.Pos for SkillType 0 skills.
    /// </summary>
    List<BeiDongComponent> m_beidongList = new List<BeiDongComponent>();

    /// <summary>
    /// The tianfu texture and button show the SkillType 2 skill; UpdatePanel sets the button's
    /// Index.
    /// </summary>
    CUITexture tex_tianfu;
    CButton btn_tianfu;

    CDynamicComponent m_zhudongComponent;
    CDynamicComponent m_beidongComponent;

    /// <summary>
    /// Shows the remaining skill points and is rewritten by UpdateSkillPoint.
    /// </summary>
    CLabel lab_skillpoint;

    /// <summary>
    /// Both reset buttons open a confirmation popup and change data only on OK.
    /// </summary>
    CButton btn_resetZhudong;
    CButton btn_resetBeidong;

    public SkillPanel()
    {

    }

    /// <summary>
    /// Looks up every widget by its typed name and wires the handlers. Must run once before
    /// UpdatePanel or UpdateSkillPoint, because both dereference these fields.
    /// </summary>
    public void Init(BaseMediator parentMediator,CPanel panel)
    {
        m_parentMediator = parentMediator;
        m_panel = panel;

        m_zhudongComponent = panel.GetElementBase("(DynamicComponent)zhudongskill",true) as CDynamicComponent;
        m_beidongComponent = panel.GetElementBase("(DynamicComponent)beidongskill",true) as CDynamicComponent;

        tex_tianfu = panel.GetElementBase("(Texture)tianfu",true) as CUITexture;
        btn_tianfu = panel.GetElementBase("(Button)tianfu",true) as CButton;
        // The tianfu button gets the same duration-press settings as the slot icon buttons, so its
        // tip opens on press and closes on release in the same way.
        btn_tianfu.SetDurationPressDelegate(OnTianfuPress);
        btn_tianfu.IntervalTime = 10000f;
        btn_tianfu.PressTime = 0.2f;

        lab_skillpoint = panel.GetElementBase("(Label)skillpoint",true) as CLabel;

        btn_resetZhudong = panel.GetElementBase("(Button)resetzhudong",true) as CButton;
        btn_resetZhudong.SetClickDelegate(OnClickResetZhudong,0,false,true);

        btn_resetBeidong = panel.GetElementBase("(Button)resetbeidong",true) as CButton;
        btn_resetBeidong.SetClickDelegate(OnClickResetBeidong,0,false,true);
    }

    /// <summary>
    /// Index has the form "skillUpId$level". UpdatePanel sets it with a "$1" suffix, so the tip
    /// here asks for level 1, and the level part is parsed as a byte rather than an int as in the
    /// slot handlers.
    /// </summary>
    void OnTianfuPress(CButton button,bool pressed)
    {
        string[] strs = button.Index.Split('$');
        // An Index without '$' splits into one part and shows no tip.
        if(strs.Length < 2)
            return;

        SkillUpContent info = HolderManager.m_SkillUpHolder.GetStaticInfo( MyConvert_Convert.ToInt32(strs[0]) );
        // An id with no static record also shows nothing.
        if(info == null)
            return;

        if(pressed)
        {
            SingletonObject<SkillTipMediator>.GetInst().SetSkillInfo(info,MyConvert_Convert.ToByte(strs[1]), 1);
        }
        else
        {
            SingletonObject<SkillTipMediator>.GetInst().Close();
        }
    }

    /// <summary>
    /// After OK, sets every SkillType 1 skill to level 0 and refunds its levels as skill points;
    /// Cancel leaves everything unchanged.
    /// </summary>
    void OnClickResetZhudong(CButton button)
    {
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText ( PopFrameType.okCancelButton,
                                                                       Common.GetText(9000048),
                                                                       (PopFrameMediator.ClickType clickType) =>
                                                                       {
                                                                            if( clickType == PopFrameMediator.ClickType.clickOk )
                                                                            {
                                                                                List<SkillData> skillList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
                                                                                // The refund starts from the current points: 1 left
                                                                                // plus skills at levels 2 and 3 gives 6.
                                                                                int point = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.LeftSkillPoint;
                                                                                Avatar myAvatar = SingletonObject<Avatar>.GetInst();
                                                                                // The state is read once before the loop and decides
                                                                                // both the RemoveSkill calls and the later avatar
                                                                                // panel refresh.
                                                                                eGameState state = SingletonBehaviour<ClientMain>.GetInst().GetCurrentState();
                                                                                foreach( SkillData data in skillList )
                                                                                {
                                                                                    SkillUpContent suc = HolderManager.m_SkillUpHolder.GetStaticInfo(data.SkillUpID);
                                                                                    if( suc == null )
                                                                                        continue;
                                                                                    if( suc.SkillType == 1)
                                                                                    {
                                                                                        point += data.Level;
                                                                                        // The entry stays in the list at level 0, so its
                                                                                        // slot is still drawn, in grayscale, by SetSkill.
                                                                                        data.Level = 0;
                                                                                        if( state == eGameState.Battle )
                                                                                            myAvatar.RemoveSkill((uint)suc.SkillId);
                                                                                    }
                                                                                }
                                                                                // The total is written back only after every skill
                                                                                // has been counted.
                                                                                SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.LeftSkillPoint = point;
                                                                                // Rebuilds the slots and the point label from the
                                                                                // changed data.
                                                                                UpdatePanel();
                                                                                // The avatar's own skill panel is refreshed only in
                                                                                // battle, matching the RemoveSkill calls above.
                                                                                if( state == eGameState.Battle )
                                                                                    myAvatar.UpdateSkillPanel();
                                                                            }
                                                                       },
                                                                       true);
    }

    /// <summary>
    /// After OK, removes every SkillType 0 entry from the player's SkillData list; no skill points
    /// are changed.
    /// </summary>
    void OnClickResetBeidong(CButton button)
    {
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText ( PopFrameType.okCancelButton,
                                                                       Common.GetText(9000049),
                                                                       (PopFrameMediator.ClickType clickType) =>
                                                                       {
                                                                            if( clickType == PopFrameMediator.ClickType.clickOk )
                                                                            {
                                                                                List<SkillData> skillList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
                                                                                for( int i = 0;i < skillList.Count;i++ )
                                                                                {
                                                                                    SkillUpContent suc = HolderManager.m_SkillUpHolder.GetStaticInfo(skillList[i].SkillUpID);
                                                                                    if( suc == null )
                                                                                        continue;
                                                                                    if( suc.SkillType == 0 )
                                                                                    {
                                                                                        // deleteKey runs on the entry before it leaves the
                                                                                        // list.
                                                                                        skillList[i].deleteKey();
                                                                                        skillList.RemoveAt(i);
                                                                                        // RemoveAt shifts later entries down by one, so i--
                                                                                        // makes the next pass look at the same index again.
                                                                                        // With types [0,0,1], both type 0 entries go and the
                                                                                        // loop stops after keeping the type 1 entry.
                                                                                        i--;
                                                                                    }
                                                                                }
                                                                                // The beidong slots are then rebuilt without the
                                                                                // removed skills.
                                                                                UpdatePanel();
                                                                            }
                                                                       },
                                                                       true);
    }

    /// <summary>
    /// Rewrites the fixed captions from text ids; call it again after the language changes.
    /// </summary>
    public void ResetLabelLanguage()
    {
        Common.SetStaticLabel(m_panel,"(Label)tianfu",2000012);
        Common.SetStaticLabel(m_panel,"(Label)skill_zhudong",2000046);
        Common.SetStaticLabel(m_panel,"(Label)skill_beidong",2000047);
    }

    /// <summary>
    /// Throws away and recreates all slot items on every call, then fills them from SkillData, so
    /// nothing carries over from the previous call.
    /// </summary>
    public void UpdatePanel()
    {
        // The widget items and the list are emptied together so list indexes keep matching the
        // shown items.
        m_zhudongComponent.ClearItem();
        m_zhudongList.Clear();
        for( int i = 0;i < 3;i++ )
        {
            // Each constructor adds its own item to the dynamic component. The panel passes itself
            // so the slot can call UpdateSkillPoint.
            ZhuDongComponent item = new ZhuDongComponent( this, m_zhudongComponent );
            m_zhudongList.Add(item);
        }
        // The layout is repositioned once, after all three items exist.
        m_zhudongComponent.RepositionNow(true);

        m_beidongComponent.ClearItem();
        m_beidongList.Clear();
        for( int i = 0;i < 6;i++ )
        {
            BeiDongComponent item = new BeiDongComponent( m_beidongComponent );
            m_beidongList.Add(item);
        }
        m_beidongComponent.RepositionNow(true);

        int playerId = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.PlayerID;
        PlayerContent playerInfo = HolderManager.m_PlayerHolder.GetStaticInfo(playerId);
        // Without a PlayerContent for the player's id, the new slots stay unfilled and the point
        // label is not updated.
        if( playerInfo != null )
        {
            foreach( ZhuDongComponent item in m_zhudongList )
                item.Clear();
            foreach( BeiDongComponent item in m_beidongList )
                item.Clear();

            List<SkillData> skillList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.SkillData;
            foreach( SkillData data in skillList )
            {
                SkillUpContent suc = HolderManager.m_SkillUpHolder.GetStaticInfo(data.SkillUpID);
                if( suc == null )
                    continue;
                if( suc.SkillType == 1 )
                {
                    // Pos values outside 0..2 are skipped; for example, Pos 3 matches no zhudong
                    // slot.
                    if( data.Pos < m_zhudongList.Count && data.Pos >= 0 )
                        m_zhudongList[data.Pos].SetSkill(data);
                }
                else if( suc.SkillType == 0 )
                {
                    // Beidong positions must fall in 0..5.
                    if( data.Pos < m_beidongList.Count && data.Pos >= 0 )
                        m_beidongList[data.Pos].SetSkillData(data);
                }
                else if( suc.SkillType == 2 )
                {
                    // If several SkillType 2 entries exist, the last one in the list sets the icon
                    // and Index.
                    UITool.LoadIconTexture( tex_tianfu, suc.SkillIcon, eResType.ItemOrEquip );
                    btn_tianfu.Index = data.SkillUpID.ToString() + "$1";
                }
            }
            // Runs after the slots are bound, because the add-level checks need each slot's
            // SkillData and static record.
            UpdateSkillPoint();
        }
    }

    /// <summary>
    /// The label reads "X " followed by the points, for example "X 4". Each zhudong slot then
    /// rechecks its add-level button, since the point count is one of its conditions.
    /// </summary>
    public void UpdateSkillPoint()
    {
        lab_skillpoint.Text = "X " + SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.LeftSkillPoint;
        foreach( ZhuDongComponent zhuDongItem in m_zhudongList )
        {
            zhuDongItem.CheckAddlevelActive();
        }
    }

    public void Close()
    {
        
    }
 
}

/// <summary>
/// One zhudong slot with an icon, a level label, an unlock label and an add-level button; it edits
/// the SkillData it shows in place when a level is added.
/// </summary>
public class ZhuDongComponent
{
    /// <summary>
    /// The static record for m_skillData, refreshed by SetSkill. While null, it blocks leveling and
    /// hides the add button.
    /// </summary>
    private SkillUpContent m_skillupContent;

    private CPanel m_panel;

    CUITexture m_skillTexture;

    CButton btn_skill;

    CButton btn_addlevel;

    CLabel lab_level;

    CLabel lab_unlock;

    /// <summary>
    /// The same object as in the player's SkillData list, so Level changes here show up in
    /// MyAvatarData.
    /// </summary>
    private SkillData m_skillData;

    /// <summary>
    /// Used to refresh the shared point label and the other slots after a level is added.
    /// </summary>
    SkillPanel m_SkillPanel;

    public ZhuDongComponent( SkillPanel skillPanel,CDynamicComponent zhudongComponent )
    {
        m_SkillPanel = skillPanel;
        // Each slot gets its own item panel from the dynamic component, and the lookups below are
        // made on that panel.
        m_panel = zhudongComponent.AddItem("component_zhudong",true);
        m_skillTexture = m_panel.GetElementBase("(Texture)zhudong",true) as CUITexture;
        btn_skill = m_panel.GetElementBase("(Button)zhudong",true) as CButton;
        btn_skill.SetDurationPressDelegate(OnSkillPress);
        btn_skill.IntervalTime = 10000f;
        btn_skill.PressTime = 0.2f;

        btn_addlevel = m_panel.GetElementBase("(Button)addlevel",true) as CButton;
        // A level can be added both by clicking and through the duration-press callback; this
        // button's interval is 0.1, while the icon buttons use 10000.
        btn_addlevel.SetClickDelegate(OnClickAddLevel,0,false,true);
        btn_addlevel.SetDurationPressDelegate( OnPressAddLevel );
        btn_addlevel.IntervalTime = 0.1f;
        btn_addlevel.PressTime = 0.2f;

        lab_level = m_panel.GetElementBase("(Label)zhudonglevel",true) as CLabel;
        lab_unlock = m_panel.GetElementBase("(Label)zhudonglevelnotenough",true) as CLabel;
    }

    /// <summary>
    /// Each callback with pressed true adds one level; a release does nothing.
    /// </summary>
    void OnPressAddLevel(CButton button,bool pressed)
    {
        if(pressed)
        {
            OnClickAddLevel();
        }
    }

    /// <summary>
    /// Spends one point to add one level. The null default lets OnPressAddLevel call it without a
    /// button.
    /// </summary>
    void OnClickAddLevel(CButton button = null)
    {
        // A slot that SetSkill has not bound yet cannot level.
        if( m_skillupContent == null || m_skillData == null )
            return;

        // The cap is SkillMostLevel plus ExtraSkillLevel: with 5 and 1, a skill at level 6 shows
        // the tip and stops.
        if(m_skillData.Level >= m_skillupContent.SkillMostLevel +
            SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ExtraSkillLevel)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000079),Color.red);
            return;
        }

        if(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.LeftSkillPoint <= 0 )
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000038),Color.red);
            return;
        }

        // Level and points change before SetSkill so the label and button check see the new
        // values.
        m_skillData.Level ++;
        SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.LeftSkillPoint--;
        
        // Redraws this slot at the new level and already rechecks its own add button against the
        // reduced points.
        SetSkill(m_skillData);

        // Updates the point label and the add buttons of the other slots.
        if( m_SkillPanel != null )
            m_SkillPanel.UpdateSkillPoint();

        SkillUpContent suc = HolderManager.m_SkillUpHolder.GetStaticInfo(m_skillData.SkillUpID);
        if( suc != null )
        {
            // Level 1 means the skill was just raised from 0. It is flagged as new, and in battle
            // the avatar gets a new skill built from the record at that level.
            if( m_skillData.Level == 1 )
            {
                m_skillData.IsNewSkill = true;
                if( SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle )
                {
                    Avatar myAvatar = SingletonObject<Avatar>.GetInst();
                    CSkillupInfo newSkillInfo = new CSkillupInfo( (ushort)(m_skillData.Level),suc,myAvatar );
                    myAvatar.AddSkill((uint)(suc.SkillId),newSkillInfo);
                    myAvatar.UpdateSkillPanel();
                }
            }
            else
            {
                // Higher levels update the avatar's existing skill level; this call has no
                // game-state check.
                SingletonObject<Avatar>.GetInst().SetSkillLevel((uint)suc.SkillId,m_skillData.Level);
            }
        }
    }

    /// <summary>
    /// Binds the slot to data and redraws it. Null data is ignored, and the previous binding is
    /// kept.
    /// </summary>
    public void SetSkill(SkillData data)
    {
        if(data == null)
            return;
        m_skillData = data;
        // The shown level comes from GetExtraLevel and is forced to at least 1, so a result of 0
        // is shown and sent as 1.
        int exLevel = SingletonObject<AvatarDataManager>.GetInst().GetExtraLevel(m_skillData.Level);
        if( exLevel <= 0 )
            exLevel = 1;
        // For example, SkillUpID 1203 at a shown level of 2 gives the Index "1203$2".
        btn_skill.Index = m_skillData.SkillUpID.ToString() + "$" + exLevel.ToString();

        m_skillupContent = HolderManager.m_SkillUpHolder.GetStaticInfo( m_skillData.SkillUpID );

        if( m_skillupContent != null )
        {
            // A level of 0 draws the icon in grayscale and hides the level label.
            if( m_skillData.Level > 0 )
            {
                m_skillTexture.SetGrayscale(false);
                lab_level.SetActive(true);
                lab_level.Text = "LV " + exLevel.ToString();
            }
            else
            {
                m_skillTexture.SetGrayscale(true);
                lab_level.SetActive(false);
            }

            // The unlock label appears while the player's level is below NeedLevel, and its text
            // is formatted with NeedLevel.
            if( SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level < m_skillupContent.NeedLevel )
            {
                lab_unlock.SetActive(true);
                lab_unlock.Text = Common.GetTextS(2000078,m_skillupContent.NeedLevel);
            }
            else
            {
                lab_unlock.SetActive(false);
            }
            // Runs after m_skillupContent is set, because the check reads it.
            CheckAddlevelActive();
            UITool.LoadIconTexture( m_skillTexture, m_skillupContent.SkillIcon, eResType.Skill );
        }
    }

    /// <summary>
    /// Shows the add button only when all of these hold: points above 0, the slot is bound, the
    /// level is below the cap, and the player level is at least NeedLevel. At 0 points, every slot
    /// hides its button.
    /// </summary>
    public void CheckAddlevelActive()
    {
        if( SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.LeftSkillPoint > 0 
            && m_skillData != null && m_skillupContent != null
            && m_skillData.Level < m_skillupContent.SkillMostLevel
            + SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ExtraSkillLevel
            && SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level >= m_skillupContent.NeedLevel)
        {
            btn_addlevel.SetActive(true);
        }
        else
        {
            btn_addlevel.SetActive(false);
        }
    }

    /// <summary>
    /// Only empties the icon texture; the labels and the button Index are left as they are.
    /// </summary>
    public void Clear()
    {
        m_skillTexture.texture = null;
    }

    /// <summary>
    /// Index is null before SetSkill sets it. Otherwise it is "id$level", and the level is parsed
    /// as an int.
    /// </summary>
    void OnSkillPress(CButton button,bool pressed)
    {
        if( button.Index == null )
            return;

        string[] strs = button.Index.Split('$');
        if(strs.Length < 2)
            return;

        SkillUpContent info = HolderManager.m_SkillUpHolder.GetStaticInfo( MyConvert_Convert.ToInt32(strs[0]) );
        if(info == null)
            return;

        if(pressed)
        {
            SingletonObject<SkillTipMediator>.GetInst().SetSkillInfo(info,MyConvert_Convert.ToInt32(strs[1]), 0);
        }
        else
        {
            SingletonObject<SkillTipMediator>.GetInst().Close();
        }
    }
}

/// <summary>
/// One beidong slot showing an icon and a level; it has no level-up controls and only displays the
/// SkillData passed in.
/// </summary>
public class BeiDongComponent
{
    private SkillData m_skillData;

    private CPanel m_panel;

    CUITexture m_skillTexture;

    CButton btn_skill;

    CLabel lab_level;

    public BeiDongComponent( CDynamicComponent beidongComponent )
    {
        m_panel = beidongComponent.AddItem("component_beidong",true);
        m_skillTexture = m_panel.GetElementBase("(Texture)beidong",true) as CUITexture;
        btn_skill = m_panel.GetElementBase("(Button)beidong",true) as CButton;
        btn_skill.SetDurationPressDelegate(OnSkillPress);
        btn_skill.IntervalTime = 10000f;
        btn_skill.PressTime = 0.2f;
        lab_level = m_panel.GetElementBase("(Label)beidonglevel",true) as CLabel;
    }

    /// <summary>
    /// Empties the icon, material, label and Index. An empty Index splits into one part, so
    /// OnSkillPress then returns without a tip.
    /// </summary>
    public void Clear()
    {
        m_skillTexture.texture = null;
        m_skillTexture.Material = null;
        lab_level.Text = String.Empty;
        btn_skill.Index = String.Empty;
    }

    /// <summary>
    /// Null data is ignored, and the slot keeps whatever it showed before.
    /// </summary>
    public void SetSkillData( SkillData skillData )
    {
        if(skillData == null)
            return;
        // exLevel is used as returned, without the minimum of 1 that ZhuDongComponent.SetSkill
        // applies.
        int exLevel = SingletonObject<AvatarDataManager>.GetInst().GetExtraLevel(skillData.Level);
        btn_skill.Index = skillData.SkillUpID.ToString() + "$" + exLevel.ToString();

        m_skillData = skillData;
        SkillUpContent skillupConent = HolderManager.m_SkillUpHolder.GetStaticInfo(skillData.SkillUpID);
        if( skillupConent != null )
        {
            // The icon loads only when a static record exists.
            UITool.LoadShieldIcon( eResType.Skill,m_skillTexture,skillupConent.SkillIcon,eShieldHeadIconType.Round );
        }
        // The previous particle is released before deciding whether this skill gets one.
        m_skillTexture.ReleaceParticle(eObjectDestroyType.Memory);
        // Integer division selects ids 910000 to 919999, for example 910123 / 10000 = 91; other
        // ids get no particle.
        if( skillData.SkillUpID / 10000 == 91 )
        {
            m_skillTexture.CreateParticle(10000603,OnLoadEffect);
        }
        lab_level.Text = "LV " + exLevel.ToString();
    }

    /// <summary>
    /// Called once the particle is loaded. It resets the scale, adds the render component if
    /// missing, and sets its depth one below the texture's, so a texture at depth 10 gives 9.
    /// </summary>
    void OnLoadEffect( params object[] args )
    {
        if(m_skillTexture.EffectObj != null && m_skillTexture.EffectObj.EffectObj != null)
        {
            m_skillTexture.EffectObj.EffectObj.transform.localScale = Vector3.one;
            UIParticleRenderQuquq renderQuquq = m_skillTexture.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if(renderQuquq == null)
            {
                renderQuquq = m_skillTexture.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            renderQuquq.Depth = m_skillTexture.Depth-1;
        }
    }

    void OnSkillPress(CButton button,bool pressed)
    {
        if( button.Index == null )
            return;

        string[] strs = button.Index.Split('$');
        if(strs.Length < 2)
            return;

        SkillUpContent info = HolderManager.m_SkillUpHolder.GetStaticInfo( MyConvert_Convert.ToInt32(strs[0]) );
        if(info == null)
            return;

        if(pressed)
        {
            SingletonObject<SkillTipMediator>.GetInst().SetSkillInfo(info,MyConvert_Convert.ToInt32(strs[1]), 0);
        }
        else
        {
            SingletonObject<SkillTipMediator>.GetInst().Close();
        }
    }
    
}
