/*
 * Shows the player's special weapon: its name colored by quality, an exp bar toward the next
 * quality tier, the evolve requirements and materials, the current and next tier attributes, and a
 * model drawn into a UI texture. Init finds the widgets once. UpdatePanel then runs InitData,
 * which fills the widgets from MyAvatarData and the static holders, and InitModel, which creates
 * or reuses an EquipLoading for the model. The evolve button calls WeaponManager, and on a zero
 * result it plays an effect on the model's bind point and rebuilds the data view. The base and
 * attribute views share one area and are toggled by the switch button or forced by InitData; Close
 * clears the generated rows and releases the model.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponPanel
{
    private CPanel m_panel;

    PlayerInfoMediator m_parentMediator;

    CUITexture tex_weapon;
    CProgressBar bar_exp;
    CLabel lab_exp;
    CLabel lab_name;
    CLabel lab_weaponCondition;
    /// <summary>
    /// Filled with one RemakeMaterial item per material of the next tier.
    /// </summary>
    CDynamicComponent m_materialComponent;
    /// <summary>
    /// These lists get one BaseAttrComponent row per attribute line for the current and next tiers.
    /// </summary>
    CDynamicComponent m_currAttrComponent;
    CDynamicComponent m_nextAttrComponent;

    CButton btn_evolve;
    CButton btn_switch;
    CLabel lab_weaponSoulCollect;

    /// <summary>
    /// InitData keeps exactly one of these two active, depending on whether the exp needed for the
    /// next tier has been reached.
    /// </summary>
    GameObject noEvolveObj;
    GameObject EvolveObj;

    /// <summary>
    /// The base view and the attr view; InitData and OnClickSwitch keep exactly one of them active.
    /// </summary>
    GameObject m_baseObj;
    GameObject m_attrObj;
    GameObject m_currAttrObj;
    GameObject m_nextAttrObj;

    /// <summary>
    /// Created by the first InitModel and reused afterwards. OnClickEvolve needs it for the bind
    /// effect, and Close releases its memory.
    /// </summary>
    EquipLoading m_equipLoading;

    public WeaponPanel()
    {

    }

    /// <summary>
    /// Must run before UpdatePanel; widgets are found by typed names and objects by child paths.
    /// </summary>
    public void Init(PlayerInfoMediator parentMediator,CPanel panel)
    {
        m_panel = panel;
        m_parentMediator = parentMediator;
        tex_weapon = panel.GetElementBase("(Texture)weapon",true) as CUITexture;
        bar_exp = panel.GetElementBase("(ProgressBar)weaponexp",true) as CProgressBar;
        lab_exp = panel.GetElementBase("(Label)weaponexp",true) as CLabel;
        lab_name = panel.GetElementBase("(Label)weaponname",true) as CLabel;
        lab_weaponCondition = panel.GetElementBase("(Label)weaponcondition",true) as CLabel;
        m_materialComponent = panel.GetElementBase("(DynamicComponent)weaponmaterialcomponent",true) as CDynamicComponent;
        lab_weaponSoulCollect = panel.GetElementBase("(Label)weaponsoulcollect",true) as CLabel;
        m_currAttrComponent = panel.GetElementBase("(DynamicComponent)weapon_current_attr",true) as CDynamicComponent;
        m_nextAttrComponent = panel.GetElementBase("(DynamicComponent)weapon_next_attr",true) as CDynamicComponent;

        btn_evolve = panel.GetElementBase("(Button)evolve",true) as CButton;
        btn_evolve.SetClickDelegate(OnClickEvolve,0,false,true);

        btn_switch = panel.GetElementBase("(Button)switchweapon",true) as CButton;
        btn_switch.SetClickDelegate(OnClickSwitch,0,false,true);

        noEvolveObj = panel.FindChild("center/weapon/base/notjinjie");
        EvolveObj = panel.FindChild("center/weapon/base/jinjie");

        m_baseObj = panel.FindChild("center/weapon/base");
        m_attrObj = panel.FindChild("center/weapon/attr");
        m_currAttrObj = panel.FindChild("center/weapon/attr/current");
        m_nextAttrObj = panel.FindChild("center/weapon/attr/next");
    }

    /// <summary>
    /// A zero error code from WeaponEvolve counts as success. With no model loaded, the panel is
    /// not refreshed even on success.
    /// </summary>
    void OnClickEvolve(CButton button)
    {
        int errorCode = SingletonObject<WeaponManager>.GetInst().WeaponEvolve();
        if( errorCode == 0 && m_equipLoading != null )
        {
            GameObject goBind = m_equipLoading.EquipBind;
            // The effect is created only if the model has a bind object.
            if( goBind != null )
                SingletonObject<CParticleManager>.GetInst().CreateBindEffect( 70000114,goBind,true );
            // Re-reads the changed quality and exp; the model is not reloaded.
            InitData();
            SingletonObject<CMusicManager>.GetInst().CreateUISound(1303);
        }
    }

    /// <summary>
    /// Toggles between the two views; only the current attribute list is repositioned when the attr
    /// view appears.
    /// </summary>
    void OnClickSwitch(CButton button)
    {
        if( m_baseObj.activeSelf )
        {
            m_baseObj.SetActive(false);
            m_attrObj.SetActive(true);
            m_currAttrComponent.RepositionNow(true);
        }
        else
        {
            m_baseObj.SetActive(true);
            m_attrObj.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing unless both a PlayerContent and a SpecialWeaponContent exist for the player.
    /// </summary>
    void InitData()
    {
        int playerId = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.PlayerID;
        PlayerContent playerInfo = HolderManager.m_PlayerHolder.GetStaticInfo(playerId);
        if( playerInfo != null )
        {
            SpecialWeaponContent weaponInfo = HolderManager.m_SpecialWeaponHolder.GetStaticInfo(playerInfo.SpecialWeaponID);
            if( weaponInfo != null )
            {
                byte weaponQuality = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponQuality;
                Color qualityColor = Common.GetQualityColor( weaponQuality );
                // The name is wrapped in color markup chosen by quality and closed with "[-]".
                string strName = "[" + Common.GetColorString( qualityColor ) + "]" + Common.GetText( weaponInfo.NameID ) + "[-]";
                lab_name.Text = strName;
                int currWeaponAttrID = 0;
                int nextWeaponAttrID = 0;
                // Each quality maps to its own attr id and the next tier's, for example Blue to
                // BlueID and PurpleID, and DarkGold to OrangeID and RedID. Red sets no next id,
                // and any unlisted quality leaves both ids at 0.
                switch( (eItemQuality)weaponQuality )
                {
                    case eItemQuality.Normal:
                        currWeaponAttrID = weaponInfo.WhiteID;
                        nextWeaponAttrID = weaponInfo.GreenID;
                        break;
                    case eItemQuality.Green:
                        currWeaponAttrID = weaponInfo.GreenID;
                        nextWeaponAttrID = weaponInfo.BlueID;
                        break;
                    case eItemQuality.Blue:
                        currWeaponAttrID = weaponInfo.BlueID;
                        nextWeaponAttrID = weaponInfo.PurpleID;
                        break;
                    case eItemQuality.Purple:
                        currWeaponAttrID = weaponInfo.PurpleID;
                        nextWeaponAttrID = weaponInfo.GoldID;
                        break;
                    case eItemQuality.Gold:
                        currWeaponAttrID = weaponInfo.GoldID;
                        nextWeaponAttrID = weaponInfo.OrangeID;
                        break;
                    case eItemQuality.DarkGold:
                        currWeaponAttrID = weaponInfo.OrangeID;
                        nextWeaponAttrID = weaponInfo.RedID;
                        break;
                    case eItemQuality.Red:
                        currWeaponAttrID = weaponInfo.RedID;
                        break;
                }
                WeaponAttrContent currWeaponAttr = HolderManager.m_WeaponAttrHolder.GetStaticInfo(currWeaponAttrID);
                // Without a current tier record, all widgets keep their previous contents.
                if( currWeaponAttr != null )
                {
                    int needExp = currWeaponAttr.NeedExp;
                    int currExp = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponExp;
                    WeaponAttrContent nextWeaponAttr = HolderManager.m_WeaponAttrHolder.GetStaticInfo(nextWeaponAttrID);
                    // With a next tier, exp is measured against the next tier's NeedExp; without
                    // one, against the current tier's.
                    if( nextWeaponAttr != null )
                    {
                        // For example, 150 exp against 300 gives a bar value of 0.5 and the text
                        // "150 / 300".
                        bar_exp.SetValue((float)currExp / nextWeaponAttr.NeedExp );
                        lab_exp.Text = currExp.ToString() + " / " + nextWeaponAttr.NeedExp.ToString();
                        // Enough exp shows the evolve area with the challenge text and materials;
                        // the button is still drawn gray and gets no events unless IsCanEvolve
                        // returns 0.
                        if( currExp >= nextWeaponAttr.NeedExp )
                        {
                            btn_evolve.SetActive(true);
                            noEvolveObj.SetActive(false);
                            EvolveObj.SetActive(true);
                            byte success = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponChallengeSuccess;
                            // A nonzero success flag appends one status text in one color, and
                            // zero appends another in a different color.
                            if( success != 0 )
                                lab_weaponCondition.Text = Common.GetTextS((uint)nextWeaponAttr.ChallengeDescribeID,nextWeaponAttr.ChallengeDescribeArg) 
                                                        + "[22ff22](" + Common.GetText(5700015) + ")[-]";
                            else
                                lab_weaponCondition.Text = Common.GetTextS((uint)nextWeaponAttr.ChallengeDescribeID,nextWeaponAttr.ChallengeDescribeArg) 
                                                        + "[ff2222](" + Common.GetText(5700016) + ")[-]";
                            m_materialComponent.ClearItem();
                            // Each MaterialList entry passes its list[0] and list[1] to
                            // RemakeMaterial, whose constructor adds the item; the reference is
                            // not kept.
                            for( int i = 0,size = nextWeaponAttr.MaterialList.Count;i < size;i++ )
                            {
                                RemakeMaterial material = new RemakeMaterial( m_materialComponent,nextWeaponAttr.MaterialList[i].list[0],nextWeaponAttr.MaterialList[i].list[1] );
                            }
                            m_materialComponent.RepositionNow(true);
                            // This check is separate from the exp check: a nonzero code keeps the
                            // button visible but gray and disabled.
                            int errorCode = SingletonObject<WeaponManager>.GetInst().IsCanEvolve();
                            if( errorCode != 0 )
                            {
                                btn_evolve.SetGrayscale(true);
                                btn_evolve.EnabledEvent(false);
                            }
                            else
                            {
                                btn_evolve.SetGrayscale(false);
                                btn_evolve.EnabledEvent(true);
                            }
                        }
                        else
                        {
                            // Not enough exp hides the evolve controls and shows the collect hint
                            // instead.
                            btn_evolve.SetActive(false);
                            noEvolveObj.SetActive(true);
                            EvolveObj.SetActive(false);
                            lab_weaponSoulCollect.Text = Common.GetText(5700002);
                        }

                        // With a next tier, both attribute lists are filled, the base view is
                        // shown, and switching is allowed.
                        SetWeaponAtttr(currWeaponAttr,nextWeaponAttr);
                        m_baseObj.SetActive(true);
                        m_attrObj.SetActive(false);
                        btn_switch.SetActive(true);
                    }
                    else
                    {
                        // Without a next tier, the bar uses the current NeedExp, the attr view is
                        // forced on, the switch is hidden, and the next list is cleared.
                        btn_evolve.SetActive(false);
                        bar_exp.SetValue((float)currExp / needExp );
                        lab_exp.Text = currExp.ToString() + " / " + needExp.ToString();
                        noEvolveObj.SetActive(true);
                        EvolveObj.SetActive(false);

                        lab_weaponSoulCollect.Text = Common.GetText(5700014);
                        m_baseObj.SetActive(false);
                        m_attrObj.SetActive(true);
                        btn_switch.SetActive(false);
                        SetWeaponAtttr(currWeaponAttr,null);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reuses the loader after releasing its old model, or creates one; then it applies the offsets
    /// from the weapon record and loads ModelID.
    /// </summary>
    void InitModel()
    {
        int playerId = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.PlayerID;
        PlayerContent playerInfo = HolderManager.m_PlayerHolder.GetStaticInfo(playerId);
        if( playerInfo != null )
        {
            SpecialWeaponContent weaponInfo = HolderManager.m_SpecialWeaponHolder.GetStaticInfo(playerInfo.SpecialWeaponID);
            if( weaponInfo != null )
            {
                if( m_equipLoading != null )
                {
                    m_equipLoading.Release(eObjectDestroyType.Memory);
                }
                else
                {
                    m_equipLoading = new EquipLoading(true);
                }
                m_equipLoading.Init();

                m_equipLoading.m_bindPosOffset = weaponInfo.bindOffset;
                // Entry 0 of weaponPosOffset and of weaponRotateOffset is read with three
                // components each and no count check; entry 1 is read only when present.
                m_equipLoading.m_leftPosOffset = new Vector3(weaponInfo.weaponPosOffset[0].list[0],
                                                              weaponInfo.weaponPosOffset[0].list[1],
                                                              weaponInfo.weaponPosOffset[0].list[2] );
                if( weaponInfo.weaponPosOffset.Count > 1 )
                {
                    m_equipLoading.m_rightPosOffset = new Vector3(weaponInfo.weaponPosOffset[1].list[0],
                                                              weaponInfo.weaponPosOffset[1].list[1],
                                                              weaponInfo.weaponPosOffset[1].list[2] );
                }

                m_equipLoading.m_leftRotationOffset = new Vector3(weaponInfo.weaponRotateOffset[0].list[0],
                                                              weaponInfo.weaponRotateOffset[0].list[1],
                                                              weaponInfo.weaponRotateOffset[0].list[2] );
                if( weaponInfo.weaponRotateOffset.Count > 1 )
                {
                    m_equipLoading.m_rightRotationOffset = new Vector3(weaponInfo.weaponRotateOffset[1].list[0],
                                                              weaponInfo.weaponRotateOffset[1].list[1],
                                                              weaponInfo.weaponRotateOffset[1].list[2] );
                }

                // The texture, the load callback and the camera settings are applied after
                // InitEquip is called.
                m_equipLoading.InitEquip(weaponInfo.ModelID);
                m_equipLoading.bSpinMouse = true;
                m_equipLoading.SetUITexture = tex_weapon;
                m_equipLoading.loadComplete = OnLoadFinish;
                m_equipLoading.GetCamera.depth = 21;
                m_equipLoading.GetCamera.transform.localPosition = new Vector3(-1.2f,-0.4f,-2.08f);
            }
        }
    }

    /// <summary>
    /// The public refresh: data first, then the model.
    /// </summary>
    public void UpdatePanel()
    {
        InitData();
        InitModel();
    }

    void OnLoadFinish()
    {

    }

    /// <summary>
    /// A null next tier clears the next list instead of filling it.
    /// </summary>
    void SetWeaponAtttr(WeaponAttrContent curr,WeaponAttrContent next)
    {
        SetAttr(m_currAttrComponent,curr,false);
        if( next != null )
            SetAttr(m_nextAttrComponent,next,true);
        else
            m_nextAttrComponent.ClearItem();
    }

    /// <summary>
    /// Rebuilds parent in two passes. Effect entries whose first value is 1 name a SkillUp id in
    /// their second value, and that record's SkillId is expanded by Common.GetTechStr into one row
    /// per string. Then each ExtraDescribeList text id adds one row. Only the skill rows of the
    /// next tier are wrapped in color markup.
    /// </summary>
    void SetAttr( CDynamicComponent parent,WeaponAttrContent attr,bool bNext )
    {
        parent.ClearItem();
        {
            int i = 0,j = attr.EffectList.Count;
            for(;i < j;i++)
            {
                if(attr.EffectList[i].list[0] == 1)
                {
                    SkillUpContent skillContent = HolderManager.m_SkillUpHolder.GetStaticInfo(attr.EffectList[i].list[1]);
                    if( skillContent != null )
                    {
                        List<string> items = Common.GetTechStr(skillContent.SkillId);
                        for( int m = 0,n = items.Count;m < n;m++ )
                        {
                            BaseAttrComponent attrItem = new BaseAttrComponent( parent, bNext ? "[22ff22]" + items[m] + "[-]" :  items[m] );
                        }
                    }
                }
            }
            for( int m = 0,n = attr.ExtraDescribeList.Count;m < n;m++ )
            {
                BaseAttrComponent attrItem = new BaseAttrComponent( parent, Common.GetText( attr.ExtraDescribeList[m] ) );
            }
        }
        // Rows are repositioned once, after all have been added.
        parent.RepositionNow(true);
    }

    /// <summary>
    /// Rewrites the fixed captions and the evolve button text from text ids.
    /// </summary>
    public void ResetLabelLanguage()
    {
        Common.SetStaticLabel(m_panel,"(Label)weaponsoul",5700001);
        Common.SetStaticLabel(m_panel,"(Label)weapontip",5700003);
        Common.SetStaticLabel(m_panel,"(Label)currweaponattr",5700012);
        Common.SetStaticLabel(m_panel,"(Label)nextweaponattr",5700013);
        btn_evolve.Text = Common.GetText(3800010);
    }

    /// <summary>
    /// Clears the three generated lists and releases the model's memory. The loader object is kept
    /// so InitModel can reuse it.
    /// </summary>
    public void Close()
    {
        m_materialComponent.ClearItem();
        m_currAttrComponent.ClearItem();
        m_nextAttrComponent.ClearItem();
        if( m_equipLoading != null)
            m_equipLoading.Release(eObjectDestroyType.Memory);
    }
}

/// <summary>
/// Each instance adds one label row to parent and sets its text once; it holds no other state.
/// </summary>
public class BaseAttrComponent
{
    CLabel lab_attr;
    public BaseAttrComponent( CDynamicComponent parent ,string text)
    {
        CPanel panel = parent.AddItem("component_weapon_attr",true);
        lab_attr = panel.GetElementBase("(Label)weaponattr",true) as CLabel;
        lab_attr.Text = text;
    }
}
