/*
 * Runs the in-battle HUD panel. AddEvent looks up every widget on the panel once and wires the
 * button clicks. UpdatePanel rebuilds the layout each time the battle view is shown or resumed,
 * choosing which blocks appear from BattleScene.BattleType. Update runs every frame: it ticks item
 * cooldowns, the countdown text, the Tower objective text and the combo timer fill. Other code
 * feeds it through public setters for waves, city HP, monster extra skills, combos and mercenary
 * stats, while the flags m_bInit, m_bUseAuto and m_bSpeed carry state from one UpdatePanel call to
 * the next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗界面调停者。
/// </summary>
public class BattleInfoMediator : ResourceMediator
{
    /// <summary>
    /// Shared singleton that binds its own widgets on this panel in AddEvent and is refreshed in
    /// UpdatePanel.
    /// </summary>
    private BattleRoleMediator roleBattleInfo;                 // 角色操作
    /// <summary>
    /// Shared singleton; Update calls its UpdateSkill every frame, and UpdatePanel refreshes it
    /// when it is not null.
    /// </summary>
    private SkillBarMediator skillBarInfo;                     // 技能栏页面

    private CButton pauseButton;                        // 暂停按钮
    private CButton autoButton;                        // 自动战斗
    private CButton speedButton;						// 调速按钮
    private CSprite spr_speed;							// 调速显示
    /// <summary>
    /// Holds the trusteeship state left by the last click on the auto button. UpdatePanel compares
    /// it with Avatar.Trusteeship and, if auto was on here but is now off, clicks again to restore
    /// it.
    /// </summary>
    private bool m_bUseAuto = false;                    // 使用自动是否被更改过
    /// <summary>
    /// Holds the battle speed state left by the last click on the speed button. UpdatePanel
    /// restores the fast speed when this is true but BattleScene.ChangeBattleSpeed has been turned
    /// off.
    /// </summary>
    private bool m_bSpeed = false;						// 使用调速是否被更改过
    private CButton mercenaryButton;                    // 佣兵按钮
    private CLabel mercenaryLevel;                      // 佣兵等级
    private CProgressBar mercenaryHpBar;                // 佣兵血量

    /// <summary>
    /// Holds the item slots; in the five item-enabled battle types UpdatePanel adds two CUseItem
    /// entries to it, and Close clears it.
    /// </summary>
    private CDynamicComponent m_dynamicComponent;       // 补给区
    /// <summary>
    /// GameObject of the final-wave frame sprite, faded in by SetLeftTimeText and faded out by
    /// Update when the countdown ends.
    /// </summary>
    private GameObject leftTimeobj;
    private CLabel leftTimelabel;                       // 剩余时间文字.

    // 保卫NPC界面
    private CProgressBar cityHpBar;                     // 城血量条
    private CLabel cityHpLabel;                         // 城血量
    private CUITexture cityIconTex;                     // 城Icon

    /// <summary>
    /// Shown only in Protect battles; it starts fully transparent and is made visible by alpha
    /// tweens, not by SetActive.
    /// </summary>
    private CSprite spr_finalFrame;                     // 最后一波标识

    // 战斗类型开始显示
    private CSprite spr_typeSpr;                        // 战斗类型icon
    private CSprite spr_typeBg;                         // 战斗类型底
    private CLabel lab_typeTip;                         // 战斗类型文字
    private CUITexture m_cuitTypeIconBottom;            // 战斗类型底图标

    // 战斗类型原本要保留的显示
    private CLabel lab_battleMode;                      // 战斗模式
    private CLabel lab_battle_wave;                     // 战斗波数
    private CLabel lab_monsterSpecialSkill;             // 怪物特殊技能

    /// <summary>
    /// Total countdown length in seconds, set by SetLeftTimeText. A value of zero means no
    /// countdown is running, and Update sets it back to zero once the countdown has finished.
    /// </summary>
    private float m_showTextTime;                       // 剩余时间文字显示时间.
    /// <summary>
    /// Seconds elapsed since SetLeftTimeText, summed from Time.deltaTime; the remaining time shown
    /// is m_showTextTime minus this value.
    /// </summary>
    private float m_updateTextTime;						// 剩余时间文字更新显示时间.

    /// <summary>
    /// Each of these eight transforms is the "move" child of a screen-edge anchor, which
    /// AnimatorMove slides in from offscreen.
    /// </summary>
    private Transform m_topLeft;
    private Transform m_top;
    private Transform m_topRight;
    private Transform m_left;
    private Transform m_right;
    private Transform m_bottomLeft;
    private Transform m_bottomRight;
    private Transform m_bottom;
    private CSprite comboTitle = null;//连击标题
    private CSprite[] comboSprites = null;//连击数字
    /// <summary>
    /// Its fill amount shows how much of the 3-second combo window is left.
    /// </summary>
    private CSprite m_csComFloor = null;//连击倒计时底框
    private GameObject comboObj = null;//数字obj
    private GameObject comboComponent = null;//倒计时底图obj
    private TweenScale comboScale = null;//数字缩放动作
    /// <summary>
    /// Threshold for showing a combo. Counts below it are ignored, and each shown count becomes the
    /// new threshold until OnComboBreakFinish resets it to 3.
    /// </summary>
    private int combos = 3;//连击数(默认为3)
    /// <summary>
    /// Restarted for 3 seconds on each shown combo; Update divides its remaining real time by 3 to
    /// set the floor sprite's fill.
    /// </summary>
    public Timer m_tCombo_Timer;
    /// <summary>
    /// True while a combo is on screen. It lets Update drive the floor fill and is cleared by
    /// OnComboAlphaFinish and by UpdatePanel.
    /// </summary>
    private bool m_bStartUpdate = false;//判断是否开启连击计时
    /// <summary>
    /// Set from outside through IsInit. When true, the next UpdatePanel reloads the type icon,
    /// clears the mode texts, plays the start tween and zeroes the item timers. UpdatePanel always
    /// clears it at the end, so this happens once per setting.
    /// </summary>
    private bool m_bInit = false;

    private CDynamicComponent m_specialComponent; //技能显示.
    private List<CUseItem> m_useItemList = new List<CUseItem>();
    /// <summary>
    /// Remaining cooldown seconds per item slot; AddEvent creates two entries, which match the two
    /// CUseItem slots.
    /// </summary>
    private float[] m_itemTimes;
    /// <summary>
    /// Write-only; the only way for other code to arm the one-time setup in UpdatePanel.
    /// </summary>
    public bool IsInit
    {
        set
        {
            m_bInit = value;
        }
    }

    /// <summary>
    /// Last value passed to SetWave; UpdatePanel shows it again when a Protect battle is refreshed.
    /// </summary>
    private int m_nWave = 0;
    /// <summary>
    /// Monster IDs already listed by SetSpecialSkill, so each monster is shown once until
    /// ClearSpecialList empties the list.
    /// </summary>
    private List<int> m_extraSkillList = new List<int>();

    /// <summary>
    /// The string list names the sub-components this panel uses; SetSpecialTip instantiates
    /// component_special_skill from it.
    /// </summary>
    public BattleInfoMediator()
        : base("panel_ui_battle", true, true, new string[] { "component_useitem", "component_special_skill" })
    {

    }

    /// <summary>
    /// Added to the existing joystick GameObject by AddEvent rather than found on the prefab.
    /// </summary>
    private Joystick m_joyStick;            // 虚拟摇杆.
    private CSprite spr_joyStick_area;
    private CSprite spr_joyStick_touch;

    /// <summary>
    /// These buttons and textures show the drop count and drop rate bonuses that UpdatePanel
    /// computes.
    /// </summary>
    private CButton btn_dropNum;
    private CButton btn_dropRate;
    private CUITexture tex_dropNum;
    private CUITexture tex_dropRate;

    /// <summary>
    /// 初始化 该类别的所有事件(只调用一次).
    /// </summary>
    protected override void AddEvent()
    {
        // Runs before any lookup below. Every later member relies on the fields assigned here, so
        // AddEvent must finish before UpdatePanel or Update runs.
        base.AddEvent();

        // Both sub-mediators receive this mediator and the panel so they can bind their own
        // widgets on the same panel.
        roleBattleInfo = SingletonObject<BattleRoleMediator>.GetInst();
        roleBattleInfo.AddEvent(this, panel);

        skillBarInfo = SingletonObject<SkillBarMediator>.GetInst();
        skillBarInfo.AddEvent(this, panel);

        // Elements are looked up by "(Type)name" keys and cast with as, and most results are used
        // without a null check, so the panel prefab must contain each of these names.
        pauseButton = panel.GetElementBase("(Button)pause") as CButton;
        pauseButton.SetClickDelegate(OnClickPause);

        autoButton = panel.GetElementBase("(Button)auto") as CButton;
        autoButton.SetClickDelegate(OnClickAuto);

        mercenaryButton = panel.GetElementBase("(Button)mercenary") as CButton;
        mercenaryButton.SetClickDelegate(OnClickMercenary);

        mercenaryHpBar = panel.GetElementBase("(ProgressBar)mercenaryblood") as CProgressBar;
        mercenaryLevel = panel.GetElementBase("(Label)mercenarylevel") as CLabel;

        // 最后一波的提示文字.
        leftTimelabel = panel.GetElementBase("(Label)finalwavetip") as CLabel;
        // The frame is kept active but fully transparent, so SetLeftTimeText can show it with an
        // alpha tween alone.
        spr_finalFrame = panel.GetElementBase("(Sprite)finalframe") as CSprite;
        spr_finalFrame.SetAlpha(0);
        leftTimeobj = spr_finalFrame.ElementObj;
        leftTimeobj.SetActive(true);

        cityHpBar = panel.GetElementBase("(ProgressBar)cityblood") as CProgressBar;
        cityHpLabel = panel.GetElementBase("(Label)cityhp") as CLabel;
        cityIconTex = panel.GetElementBase("(Texture)cityicon") as CUITexture;

        m_dynamicComponent = panel.GetElementBase("(DynamicComponent)useitem") as CDynamicComponent;

        m_specialComponent = panel.GetElementBase("(DynamicComponent)specialcomponent") as CDynamicComponent;

        //战斗类型
        spr_typeSpr = panel.GetElementBase("(Sprite)battletypeicon") as CSprite;
        spr_typeBg = panel.GetElementBase("(Sprite)typebottom") as CSprite;
        lab_typeTip = panel.GetElementBase("(Label)typename") as CLabel;
        m_cuitTypeIconBottom = panel.GetElementBase("(Texture)typeicon") as CUITexture;

        // Paths are relative to the panel root; AnimatorMove sets these transforms directly, so
        // each anchor must have a "move" child.
        m_topLeft = panel.ElementObj.transform.Find("topleft/move");
        m_top = panel.ElementObj.transform.Find("top/move");
        m_topRight = panel.ElementObj.transform.Find("topright/move");
        m_left = panel.ElementObj.transform.Find("left/move");
        m_right = panel.ElementObj.transform.Find("right/move");
        m_bottomLeft = panel.ElementObj.transform.Find("bottomleft/move");
        m_bottom = panel.ElementObj.transform.Find("bottom/move");
        m_bottomRight = panel.ElementObj.transform.Find("bottomright/move");

        lab_battleMode = panel.GetElementBase("(Label)currmode") as CLabel;
        lab_battle_wave = panel.GetElementBase("(Label)currwave") as CLabel;
        lab_monsterSpecialSkill = panel.GetElementBase("(Label)currmonster") as CLabel;

        speedButton = panel.GetElementBase("(Button)speed") as CButton;
        speedButton.SetClickDelegate(OnClickSpeed);

        spr_speed = panel.GetElementBase("(Sprite)speed") as CSprite;

        // The combo widgets share one parent, which stays hidden until CreateComboWord shows a
        // count at or above the threshold.
        m_csComFloor = panel.GetElementBase("(Sprite)combfloor") as CSprite;
        comboTitle = panel.GetElementBase("(Sprite)combotitle") as CSprite;
        comboComponent = comboTitle.ElementObj.transform.parent.gameObject;
        comboComponent.SetActive(false);
        // Four digit sprites, combo_00 to combo_03, match the 9999 cap in CreateComboWord; each
        // starts blank.
        comboSprites = new CSprite[4];
        for (int i = 0; i < comboSprites.Length; i++)
        {
            comboSprites[i] = panel.GetElementBase("(Sprite)combo_0" + i) as CSprite;
            comboSprites[i].SetSprite(string.Empty);
        }
        // The parent of the digits is what the combo scale tween enlarges, so all digits scale
        // together.
        comboObj = comboSprites[0].ElementObj.transform.parent.gameObject;

        // The timer and the two-entry cooldown array are created here, once, and reused for every
        // battle.
        m_tCombo_Timer = new Timer();
        m_bStartUpdate = false;
        m_itemTimes = new float[2];

        #region 虚拟摇杆初始化.
        // Activated here because the joystick object may be inactive in the prefab; the Joystick
        // component then uses the area and touch sprites as its background and thumb.
        GameObject goJoyStick = panel.FindChild("bottomleft/NguiJoystick");
        goJoyStick.SetActive(true);

        spr_joyStick_area = panel.GetElementBase("(Sprite)area") as CSprite;
        spr_joyStick_touch = panel.GetElementBase("(Sprite)touch") as CSprite;

        m_joyStick = goJoyStick.AddComponent<Joystick>();
        m_joyStick.Radius = 65;
        m_joyStick.MinAlpha = 1.0f;
        m_joyStick.Bg = spr_joyStick_area.MySprite;
        m_joyStick.Thumb = spr_joyStick_touch.MySprite;

        #endregion

        btn_dropNum = panel.GetElementBase("(Button)dropnum") as CButton;
        btn_dropRate = panel.GetElementBase("(Button)droprate") as CButton;

        tex_dropNum = panel.GetElementBase("(Texture)dropnum") as CUITexture;
        tex_dropRate = panel.GetElementBase("(Texture)droprate") as CUITexture;
    }

    /// <summary>
    /// Applies the localized text to the auto button again; the null check covers a call before
    /// AddEvent has bound the button.
    /// </summary>
    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        if (autoButton != null)
        {
            autoButton.Text = Common.GetText(2600015);
        }
    }

    /// <summary>
    /// Puts a slot on a 30-second cooldown, which Update then counts down and pushes to the slot.
    /// An index of 2 or more is ignored, while a negative index would throw from the array access.
    /// </summary>
    public void SetItemTimer(int index)
    {
        if (index < m_itemTimes.Length)
        {
            m_itemTimes[index] = 30f;
        }
    }

    /// <summary>
    /// 点击暂停的返回战斗触发.
    /// </summary>
    protected override void UpdatePanel()
    {
        // The base refresh runs first, then each HUD block is filled from the current avatar and
        // battle state.
        base.UpdatePanel();

        // Clears the joystick holding flag whenever the panel is refreshed.
        if (m_joyStick != null)
        {
            m_joyStick.IsHolding = false;
        }

        //---角色血条更新
        roleBattleInfo.UpdatePanel(false);

        // 更新金币
        int gold = SingletonObject<AvatarDataManager>.GetInst().ForverData.Gold;
        // Gold and diamond are read from AvatarDataManager.ForverData on every refresh.
        SetGold(gold);

        // 更新钻石
        int diamond = SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond;
        SetDiamond(diamond);

        // 城图标
        UITool.LoadIconTexture(cityIconTex, "item_longzhibaoshi", eResType.ItemOrEquip, null, true);

        // 城Npc基本信息
        Monster protectNpc = SingletonObject<BattleScene>.GetInst().ProtectNpc;
        // SetCityHp returns at once for a null NPC, so battles without a protected NPC leave the
        // city labels as they were.
        SetCityHp(protectNpc);

        //---技能栏更新
        if (skillBarInfo != null)
        {
            skillBarInfo.UpdatePanel();
        }

        BattleScene battleObj = SingletonObject<BattleScene>.GetInst();
        // Tower hides the item slots. The five types below show them and build two slots, while
        // any other type leaves the component as it is.
        if (battleObj.BattleType == eBattleType.Tower)
        {
            m_dynamicComponent.SetActive(false);
        }
        else if (battleObj.BattleType == eBattleType.Forver
            || battleObj.BattleType == eBattleType.Protect
            || battleObj.BattleType == eBattleType.Challenge
            || battleObj.BattleType == eBattleType.Destiny
            || battleObj.BattleType == eBattleType.PhypleMap)
        {
            m_dynamicComponent.SetActive(true);
            // Slot index i matches the index in m_itemTimes. UpdateUseItem fills slot 0 from one
            // item ID and every later slot from a second one.
            for (int i = 0; i < 2; i++)
            {
                CUseItem useItem = new CUseItem(this, m_dynamicComponent, i);
                m_useItemList.Add(useItem);
            }
            // Lays the new slots out at once, before UpdateUseItem assigns their data.
            m_dynamicComponent.RepositionNow(true);

            // 更新道具数据.
            UpdateUseItem();
        }

        // Protect battles show the city HP block and a mode line with the wave below it, and hide
        // the type banner.
        if (battleObj.BattleType == eBattleType.Protect)
        {
            cityHpBar.SetActive(true);
            cityIconTex.SetActive(true);
            string normalChallenge = Common.GetText(1800002);
            string npcProtect = Common.GetText(1800003);
            string monsterEndurance = Common.GetText(1800004);
            int currChallengeID = SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID;
            ChallengeContent challengeContent = HolderManager.m_ChallengeHolder.GetStaticInfo(currChallengeID);
            if (challengeContent != null)
            {
                // Modes 1, 2 and 3 choose one of three localized suffixes after the mode label;
                // any other mode, or missing challenge data, leaves the label text unchanged.
                if (challengeContent.Mode == 1)
                {
                    lab_battleMode.Text = Common.GetText(2600008) + " : " + normalChallenge;
                }
                else if (challengeContent.Mode == 2)
                {
                    lab_battleMode.Text = Common.GetText(2600008) + " : " + npcProtect;
                }
                else if (challengeContent.Mode == 3)
                {
                    lab_battleMode.Text = Common.GetText(2600008) + " : " + monsterEndurance;
                }
            }

            // Shows the stored wave again; SetWave also clears the monster special-skill list.
            SetWave(m_nWave);

            lab_battle_wave.SetColor(Color.white);
            lab_battleMode.SetColor(Color.white);
            // Puts the mode label at the origin and the wave label 40 units below it.
            lab_battleMode.ElementObj.transform.localPosition = new Vector3(0, 0, 0);
            lab_battle_wave.ElementObj.transform.localPosition = new Vector3(0, -40, 0);
            spr_typeBg.SetActive(false);
            lab_typeTip.SetActive(false);
            m_cuitTypeIconBottom.SetActive(false);
            spr_finalFrame.SetActive(true);
        }
        else if (battleObj.BattleType == eBattleType.Tower
            || battleObj.BattleType == eBattleType.Forver
            || battleObj.BattleType == eBattleType.Challenge
            || battleObj.BattleType == eBattleType.Destiny
            || battleObj.BattleType == eBattleType.PhypleMap)
        {
            // The remaining listed types hide the city block and the final-wave frame; in Tower
            // battles UpdateTowerCondition then rewrites the mode and wave labels every frame.
            cityHpBar.SetActive(false);
            cityIconTex.SetActive(false);
            spr_finalFrame.SetActive(false);

            // This runs only on the first refresh after IsInit was set, so a resume from pause
            // does not replay the banner or wipe the labels.
            if (m_bInit)
            {
                UITool.LoadIconTexture(m_cuitTypeIconBottom, "floor_levelicon_boss", eResType.Public, null, false);

                lab_battleMode.Text = string.Empty;
                lab_battle_wave.Text = string.Empty;
                lab_monsterSpecialSkill.Text = string.Empty;

                m_specialComponent.ClearItem();

                ShowStartTween(); // 战斗类型底(每次战斗进度条位置 不一定要重头开始播动画)
            }

            // Forever battles clear the wave line, and PhypleMap battles rebuild the map buff list
            // on every refresh.
            if (battleObj.BattleType == eBattleType.Forver)
            {
                lab_battle_wave.Text = string.Empty;
            }
            else if (battleObj.BattleType == eBattleType.PhypleMap)
            {
                UpdatePhypleSpecial();
            }

        }
        // The combo display is reset: fill updates stop, the parent is hidden, the digits are
        // blanked and the title sprite is reloaded.
        m_bStartUpdate = false;
        comboComponent.SetActive(false);
        for (int i = 0, l = comboSprites.Length; i < l; i++){
            UITool.LoadSprite(comboSprites[i], "atlas_ui_singlegame", string.Empty);
        }
        UITool.LoadSprite(comboTitle, "atlas_ui_singlegame", "combo_state");

        // AnimatorMove also calls CheckSpeedButton, so the time scale for the current speed
        // setting is applied again on each refresh.
        AnimatorMove();   // 执行左右界面move动效.

        // The auto-battle effect is created whenever trusteeship is on, including when the panel
        // is simply reopened.
        if (SingletonObject<Avatar>.GetInst().Trusteeship)
        {
            autoButton.CreateParticle(10002302u, OnLoadEffect);
        }

        MercenaryData mercenary = SingletonObject<MercenaryManager>.GetInst().GetCurrFightMercenary();
        // The mercenary button and HP bar appear only when a fighting mercenary exists and the
        // battle does not forbid summoning.
        if (mercenary != null && !battleObj.IsForbidSummon())
        {
            mercenaryButton.SetActive(true);
            mercenaryHpBar.SetActive(true);
        }
        else
        {
            mercenaryButton.SetActive(false);
            mercenaryHpBar.SetActive(false);
        }

        byte recharge = SingletonObject<AvatarDataManager>.GetInst().ForverData.FirstRecharge;
        // The speed button is shown only when FirstRecharge equals 2; every other value hides it.
        if (recharge == 2)
        {
            speedButton.SetActive(true);
        }
        else
        {
            speedButton.SetActive(false);
        }
        // 还原调速与调节改变.
        if (m_bUseAuto && m_bUseAuto != SingletonObject<Avatar>.GetInst().Trusteeship)
        {
            // Reached only when auto was turned on here but trusteeship is now off; OnClickAuto
            // flips it back on and recreates the effect.
            OnClickAuto();
        }
        if (m_bSpeed && m_bSpeed != SingletonObject<BattleScene>.GetInst().ChangeBattleSpeed)
        {
            // Reached only when fast speed was chosen here but the scene flag is now off; the
            // toggle turns it back on and reapplies the time scale.
            OnClickSpeed(null);
        }
        // On the first refresh after IsInit, both cooldowns start at zero instead of the item CD
        // that UpdateUseItem may have written earlier in this call.
        if (m_bInit)
        {
            for (int i = 0; i < 2; i++)
            {
                m_itemTimes[i] = 0;
            }
        }
        // Cleared so that later refreshes, such as a return from pause, skip the one-time setup.
        m_bInit = false;

        UITool.LoadIconTexture(tex_dropNum, "chests_mystery_open", eResType.ItemOrEquip, null, true);  // 掉落数量
        UITool.LoadIconTexture(tex_dropRate, "chests_mystery_open", eResType.ItemOrEquip, null, true); // 掉落几率

        double num = 0;
        double rate = 0;
        // num is an extra item count and rate is a fraction, where 0.265 means 26.5 percent more.
        CheckDropNumAndRate(out num, out rate);

        // A positive count shows as green "+n" with a colored icon; zero or less shows red "+0"
        // with a grayscale icon.
        if (num > 0)
        {
            btn_dropNum.Text = "[22ff22]" + "+" + num + "[-]";
            tex_dropNum.SetGrayscale(false);
        }
        else
        {
            btn_dropNum.Text = "[ff2222]" + "+" + "0" + "[-]";
            tex_dropNum.SetGrayscale(true);
        }

        // The rate is rounded up to a whole percent. For example, 0.123 gives CeilToInt(12.3) =
        // 13, shown as "+13%", while -0.05 gives -5, shown as "-5%" because the sign comes from
        // the number itself.
        if (rate >= 0)
        {
            btn_dropRate.Text = "[22ff22]" + "+" + (Mathf.CeilToInt((float)(rate * 100))) + "%" + "[-]";
        }
        else
        {
            btn_dropRate.Text = "[22ff22]" + (Mathf.CeilToInt((float)(rate * 100))) + "%" + "[-]";
        }
    }

    /// <summary>
    /// 掉落数量与掉落几率
    /// </summary>
    private void CheckDropNumAndRate(out double num, out double rate)
    {
        // Starts from the avatar's base extra drop count; in PhypleMap battles, map buffs add to
        // it below.
        double extraDrop = 0;
        extraDrop = SingletonObject<AvatarDataManager>.GetInst().ExtraDropItem();

        //塔罗牌掉落和装备附加
        double tarotItemRate = SingletonObject<TarotManager>.GetInst().GetTarotAttr(1d, eTarotEffectType.ItemDropRate, true);
        // Rune and aptitude values are stored in units of 1/10000, so 1500 becomes 0.15.
        double euipDropRate = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.ItemDropRate) / 10000.0f;

        double aptitudeExtraDrop = SingletonObject<AvatarDataManager>.GetInst().ForverData.ExtraDropRate / 10000.0f;

        double mapDrop = 0;

        BattleScene battleScene = SingletonObject<BattleScene>.GetInst();
        // Only PhypleMap battles read the current map buffs: DropItemNum adds its raw value to the
        // count, and DropItemRate adds value / 10000 to the rate. Entries whose static info is
        // missing are skipped.
        if (battleScene.BattleType == eBattleType.PhypleMap)
        {
            Dictionary<int, double> currPhypleMapData = SingletonObject<AvatarDataManager>.GetInst().CurrPhypleMapData;

            foreach (KeyValuePair<int, double> item in currPhypleMapData)
            {
                MapBuffContent mapBuffContent = HolderManager.m_MapBuffHolder.GetStaticInfo(item.Key);
                if (mapBuffContent != null)
                {
                    bool isBuff = (mapBuffContent.BuffOrDebuff == 2) ? true : false;

                    switch (mapBuffContent.AttrType)
                    {
                        case (int)eMapAttr.DropItemNum: //道具掉落数量
                            extraDrop += item.Value;
                            break;
                        case (int)eMapAttr.DropItemRate:    //道具掉落几率
                            mapDrop += item.Value / 10000.0f;
                            break;
                        default:
                            break;
                    }
                }
            }
        }



        // The map rate is added to the aptitude rate so both sit in the same additive sum.
        aptitudeExtraDrop += mapDrop;
        num = extraDrop;

        int luck = (int)SingletonObject<Avatar>.GetInst().CharacterCard.GetAttr(EnumAttr.ATTR_LUCK);

        // Luck, in thousandths, multiplies the sum of the additive bonuses. For example, luck 100
        // with aptitude 0.1, tarot 0.05 and rune 0 gives 1.1 × 1.15 − 1 = 0.265, which UpdatePanel
        // shows as 27%.
        rate = (1 + luck / 1000.0f) * (1 + aptitudeExtraDrop + tarotItemRate + euipDropRate) - 1;
    }

    /// <summary>
    /// 特殊模式物品栏更新.
    /// </summary>
    private void UpdatePhypleSpecial()
    {
        // 清除之前存入的数据
        m_specialComponent.ClearItem();
        // Cleared first so that each call replaces the list rather than appending to it.
        lab_monsterSpecialSkill.Text = string.Empty;

        int currItemID = SingletonObject<AvatarDataManager>.GetInst().CurrPhypleMapItemID;
        ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(currItemID);
        // Nothing more is shown if the current map item has no static info or the map buff data is
        // null.
        if (itemContent == null)
        {
            return;
        }

        Dictionary<int, double> currPhypleMapData = SingletonObject<AvatarDataManager>.GetInst().CurrPhypleMapData;
        if (currPhypleMapData == null)
        {
            return;
        }
        // 获取道具增益技能描述.
        SkillUpContent skillUpContent = HolderManager.m_SkillUpHolder.GetStaticInfo(itemContent.ExtraArg);
        // The item's ExtraArg selects a skill-up entry, whose description is listed first.
        if (skillUpContent != null)
        {
            SetSpecialTip("[ffffff]" + Common.GetText(skillUpContent.Des) + "[-]", 122f);
        }
        // Each map buff adds one entry. An entry is added even when its text stays empty, which
        // happens for an attribute type not handled below with an ObjType outside 1 to 3.
        foreach (var item in currPhypleMapData)
        {
            string text = string.Empty;
            MapBuffContent mapBuffContent = HolderManager.m_MapBuffHolder.GetStaticInfo(item.Key);
            if (mapBuffContent == null)
            {
                continue;
            }
            // ObjType 1, 2 or 3 starts the line with a red localized target label; other types
            // start with no prefix.
            if (mapBuffContent.ObjType == 1)
            {
                text = "[ff2222]" + Common.GetText(2500008) + "[-]";
            }
            else if (mapBuffContent.ObjType == 2)
            {
                text = "[ff2222]" + Common.GetText(1000020) + "[-]";
            }
            else if (mapBuffContent.ObjType == 3)
            {
                text = "[ff2222]" + Common.GetText(2500005) + "[-]";
            }

            string str = string.Empty;
            // str is the text placed after the attribute name. A debuff (1) gets text only for
            // ObjType 4, while a buff (2) picks its text from AdditionType and from whether
            // ObjType is 3.
            if (mapBuffContent.BuffOrDebuff == 1)
            {
                if (mapBuffContent.ObjType == 4)
                {
                    str = str + Common.GetText(1000025) + "[-]";
                }
            }
            else if (mapBuffContent.BuffOrDebuff == 2)
            {
                if (mapBuffContent.AdditionType == 1)
                {
                    if (mapBuffContent.ObjType == 3)
                    {
                        str = str + Common.GetText(2500010) + "[-]";
                    }
                    else
                    {
                        str = str + Common.GetText(2500007) + "[-]";
                    }
                }
                else if (mapBuffContent.AdditionType == 2)
                {
                    if (mapBuffContent.ObjType == 3)
                    {
                        str = str + Common.GetText(1000026) + "[-]";
                    }
                    else
                    {
                        str = str + Common.GetText(1000025) + "[-]";
                    }
                }
            }
            // For a stat attribute the line is the target label, a red attribute name, str and
            // then value / 100 formatted with "0.#"; for example, 1250 shows as "12.5%" and 1000
            // as "10%".
            switch ((eMapAttr)mapBuffContent.AttrType)
            {
                case eMapAttr.MaxHp:
                    text = text + "[ff2222]" + Common.GetText(2000051) + str;
                    text = text + "[ff2222]" + ((item.Value / 100.0f).ToString("0.#") + "%[-]");

                    break;
                case eMapAttr.MaxMp:
                    text = text + "[ff2222]" + Common.GetText(2000052) + str;
                    text = text + "[ff2222]" + ((item.Value / 100.0f).ToString("0.#") + "%[-]");

                    break;
                case eMapAttr.Attack: // 无法获取基础攻击力值，无法计算.
                    text = text + "[ff2222]" + Common.GetText(2000053) + str;

                    text = text + "[ff2222]" + ((item.Value / 100.0f).ToString("0.#") + "%[-]");
                    break;
                case eMapAttr.Armor:
                    text = text + "[ff2222]" + Common.GetText(2000054) + str;

                    text = text + "[ff2222]" + ((item.Value / 100.0f).ToString("0.#") + "%[-]");
                    break;

                case eMapAttr.HitRate:
                    text = text + "[ff2222]" + Common.GetText(2000127) + str;

                    text = text + "[ff2222]" + ((item.Value / 100.0f).ToString("0.#") + "%[-]");
                    break;
                case eMapAttr.DodgeRate:
                    text = text + "[ff2222]" + Common.GetText(2000057) + str;

                    text = text + "[ff2222]" + ((item.Value / 100.0f).ToString("0.#") + "%[-]");
                    break;
                case eMapAttr.BingoRate:
                    text = text + "[ff2222]" + Common.GetText(2000055) + str;

                    text = text + "[ff2222]" + ((item.Value / 100.0f).ToString("0.#") + "%[-]");
                    break;
                case eMapAttr.MoveSpeed:
                    text = text + "[ff2222]" + Common.GetText(2000058) + str;

                    text = text + "[ff2222]" + ((item.Value / 100.0f).ToString("0.#") + "%[-]");
                    break;
                case eMapAttr.MpRecover:
                    text = text + "[ff2222]" + Common.GetText(2000061) + str;

                    text = text + "[ff2222]" + ((item.Value / 100.0f).ToString("0.#") + "%[-]");
                    break;
                case eMapAttr.BingoDamage:
                    text = text + "[ff2222]" + Common.GetText(2000056) + str;

                    text = text + "[ff2222]" + ((item.Value / 100.0f).ToString("0.#") + "%[-]");
                    break;
                case eMapAttr.DamageReduce:
                    text = text + "[ff2222]" + Common.GetText(2000062) + str;

                    text = text + "[ff2222]" + ((item.Value / 100.0f).ToString("0.#") + "%[-]");
                    break;
                case eMapAttr.DamageAdd:
                    text = text + "[ff2222]" + Common.GetText(2000063) + str;

                    text = text + "[ff2222]" + ((item.Value / 100.0f).ToString("0.#") + "%[-]");
                    break;
                case eMapAttr.SuckBlood:
                    text = text + "[ff2222]" + Common.GetText(2000065) + str;

                    text = text + "[ff2222]" + ((item.Value / 100.0f).ToString("0.#") + "%[-]");
                    break;
                case eMapAttr.DamageReflex:
                    text = text + "[ff2222]" + Common.GetText(2000064) + str;

                    text = text + "[ff2222]" + ((item.Value / 100.0f).ToString("0.#") + "%[-]");
                    break;
                case eMapAttr.CDReduce:
                    text = text + "[ff2222]" + Common.GetText(2000066) + str;

                    text = text + "[ff2222]" + ((item.Value / 100.0f).ToString("0.#") + "%[-]");
                    break;
                case eMapAttr.HpRecover:
                    text = text + "[ff2222]" + Common.GetText(2000060) + str;

                    text = text + "[ff2222]" + ((item.Value / 100.0f).ToString("0.#") + "%[-]");
                    break;
                case eMapAttr.AttackSpeed:
                    text = text + "[ff2222]" + Common.GetText(2000059) + str;

                    text = text + "[ff2222]" + ((item.Value / 100.0f).ToString("0.#") + "%[-]");
                    break;
                case eMapAttr.Luck:
                    text = text + "[ff2222]" + Common.GetText(2000067) + str;

                    text = text + "[ff2222]" + ((item.Value / 100.0f).ToString("0.#") + "%[-]");
                    break;
                // Replaces any red prefix with a cyan one and appends the description of the
                // skill-up entry named by AttrArgs[0]; if that entry is missing, the red prefix
                // stays on its own.
                case eMapAttr.SkillUpID:
                    SkillUpContent content = HolderManager.m_SkillUpHolder.GetStaticInfo(mapBuffContent.AttrArgs[0]);
                    if (content != null)
                    {
                        if (mapBuffContent.ObjType == 1)
                        {
                            text = "[8cfaff]" + Common.GetText(2500008) + "[-]";
                        }
                        else if (mapBuffContent.ObjType == 2)
                        {
                            text = "[8cfaff]" + Common.GetText(1000020) + "[-]";
                        }
                        else if (mapBuffContent.ObjType == 3)
                        {
                            text = "[8cfaff]" + Common.GetText(2500005) + "[-]";
                        }

                        text = text + "[8cfaff]" + Common.GetText(content.Des) + "[-]";
                    }
                    break;


                // DoubleBoss replaces the whole line, dropping the target label.
                case eMapAttr.DoubleBoss:
                    text = "[8cfaff]" + Common.GetText(1000021) + "[-]";

                    break;
                // A stored value of 500 shows here as "5%", while CheckDropNumAndRate adds the
                // same value as 0.05; both divide the same number, by 100 for display and by 10000
                // for the fraction.
                case eMapAttr.DropItemRate:
                    text = "[22ff22]" + Common.GetText(2500040) + str;

                    text = text + "[22ff22]" + ((item.Value / 100.0f).ToString("0.#") + "%[-]");

                    break;
                // Drop counts are shown as raw numbers with no percent sign.
                case eMapAttr.DropItemNum:
                    text = "[22ff22]" + Common.GetText(1000022) + str;

                    text = text + "[22ff22]" + item.Value.ToString() + "[-]";

                    break;
                case eMapAttr.DropSoulRate:
                    text = "[22ff22]" + Common.GetText(1000023) + str;

                    text = text + "[22ff22]" + ((item.Value / 100.0f).ToString("0.#") + "%[-]");

                    break;
                case eMapAttr.DropSoulNum:
                    text = "[22ff22]" + Common.GetText(1000024) + str;

                    text = text + "[22ff22]" + item.Value.ToString() + "[-]";
                    break;
                default:
                    break;
            }
            SetSpecialTip(text, 122);
        }
        // The layout is redone once, after every entry has been added.
        m_specialComponent.RepositionNow(true);
    }

    /// <summary>
    /// 添加物品栏内容.
    /// </summary>
    /// <param name="text"></param>
    private void SetSpecialTip(string text, float offset = 0)
    {
        // Instantiates one component_special_skill entry inside the special component.
        CPanel cp = m_specialComponent.AddItem("component_special_skill");
        CLabel cLa = cp.GetElementBase("(Label)special") as CLabel;
        cLa.Text = text;
        cLa.SetColor(Color.white);
        // Moves the whole container to the monster-skill label's position, minus that label's
        // height, plus the offset. For example, a label 30 high with offset 122 places it 92 units
        // above the label; each call moves it again, so the last call sets the final position.
        m_specialComponent.ElementObj.transform.localPosition = lab_monsterSpecialSkill.ElementObj.transform.localPosition - (lab_monsterSpecialSkill.MyLabel.height * Vector3.up) + offset * Vector3.up;
    }

    /// <summary>
    /// 播放战斗类型开始动画
    /// </summary>
    public void ShowStartTween()
    {
        // Forever battles show the stored floor plus one in the mode label.
        if (SingletonObject<BattleScene>.GetInst().BattleType == eBattleType.Forver)
        {
            lab_battleMode.Text = Common.GetText(1810003) + " " + Common.GetTextS(1810012u, new object[] { (SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor) + 1 });
        }
        spr_typeBg.SetActive(true);
        spr_typeBg.SetAlpha(1f);
        // Fades the type banner in from 0 to 1 over 0.3 seconds; setting from after Begin makes it
        // start transparent. When the fade finishes, OnTweenAlphaFinished runs.
        TweenAlpha ta = TweenAlpha.Begin(spr_typeBg.ElementObj, 0.3f, 1);
        ta.from = 0.0f;
        EventDelegate.Add(ta.onFinished, OnTweenAlphaFinished);
    }

    /// <summary>
    /// Second step of the start banner: it sets the type text, then plays the icon and label
    /// animations.
    /// </summary>
    private void OnTweenAlphaFinished()
    {
        lab_typeTip.SetActive(true);
        int currChallengeID = SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID;
        ChallengeContent challengeContent = HolderManager.m_ChallengeHolder.GetStaticInfo(currChallengeID);
        if (challengeContent != null)
        {
            // For a Tower battle the floor number is currChallengeID − 2001 + 1, so ID 2001 shows
            // 1 and ID 2015 shows 15. A Challenge battle, or missing challenge data, leaves the
            // text unchanged.
            if (challengeContent.BattleType == (int)eBattleType.Tower)
            {
                lab_typeTip.Text = Common.GetTextS(1810004u, new object[] { currChallengeID - 2001 + 1 });
            }
            else if (challengeContent.BattleType == (int)eBattleType.Forver)
            {
                lab_typeTip.Text = Common.GetTextS(1810012u, new object[] { (SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor) + 1 });
            }
            else if (challengeContent.BattleType == (int)eBattleType.Destiny
                || challengeContent.BattleType == (int)eBattleType.Protect
                || challengeContent.BattleType == (int)eBattleType.PhypleMap)
            {
                lab_typeTip.Text = Common.GetText(challengeContent.Name);
            }
        }
        m_cuitTypeIconBottom.SetActive(true);
        m_cuitTypeIconBottom.SetAlpha(1f);
        // The icon shrinks from scale 10 to 1 and the label slides from x 574 to x 0 at y −16,
        // both over 0.5 seconds; the end of the slide triggers OnTweenPositionFinished.
        TweenScale ts = TweenScale.Begin(m_cuitTypeIconBottom.ElementObj, 0.5f, new Vector3(1, 1, 1));
        ts.from = new Vector3(10, 10, 10);
        lab_typeTip.SetAlpha = 1;
        TweenPosition tp = TweenPosition.Begin(lab_typeTip.ElementObj, 0.5f, new Vector3(0f, -16f, 0f));
        tp.from = new Vector3(574f, -16f, 0f);
        EventDelegate.Add(tp.onFinished, OnTweenPositionFinished);
    }

    private void OnTweenPositionFinished()
    {
        // Keeps the banner on screen for 1.5 seconds, then fades the background, the icon and the
        // label to 0 over 0.3 seconds, so the whole sequence lasts about 2.6 seconds.
        SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(1.5f, (object[] args)=> { 
            TweenAlpha.Begin(spr_typeBg.ElementObj, 0.3f, 0);
            TweenAlpha.Begin(m_cuitTypeIconBottom.ElementObj, 0.3f, 0);
            TweenAlpha.Begin(lab_typeTip.ElementObj, 0.3f, 0);
        }, null);
    }

    /// <summary>
    /// 战斗条件更新
    /// </summary>
    private void UpdateTowerCondition()
    {
        // Called every frame from Update. It rewrites the mode and wave labels only in a Tower
        // battle that is not over, with both challenge and scene data present.
        BattleScene battleObj = SingletonObject<BattleScene>.GetInst();
        if (battleObj.BattleType == eBattleType.Tower && !battleObj.IsGameOver())
        {
            int currChallengeID = SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID;
            ChallengeContent challengeContent = HolderManager.m_ChallengeHolder.GetStaticInfo(currChallengeID);
            if (challengeContent != null)
            {
                int mapID = challengeContent.MapID;
                SceneContent sceneContent = HolderManager.m_SceneHolder.GetStaticInfo(mapID);
                if (sceneContent != null)
                {
                    // Sets the label color to RGB 69, 249, 242 out of 255.
                    lab_battleMode.SetColor(new Color(1 / 255.0f * 69, 1 / 255.0f * 249,1 / 255.0f * 242));
                    // Most win conditions show a localized goal followed by "(current / target)",
                    // where the target is WinArg[0].
                    switch ((eBattleWinCondition)sceneContent.WinCondition)
                    {
                        case eBattleWinCondition.Wave:
                            string waveText = string.Empty;
                            int byCurrWave = SingletonObject<TriggerManager>.GetInst().byCurrWave;
                            waveText = "(" + byCurrWave.ToString() + " / " + sceneContent.WinArg[0].ToString() + ")";
                            lab_battleMode.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820002u, new object[] { sceneContent.WinArg[0] }) + waveText;
                            break;
                        case eBattleWinCondition.AppointMonsterNum:
                            string npcText = string.Empty;
                            int currNpcIndex = SingletonObject<TriggerManager>.GetInst().KillMonsterNum();
                            npcText = "(" + currNpcIndex.ToString() + " / " + sceneContent.WinArg[0].ToString() + ")";
                            lab_battleMode.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820003u, new object[] { sceneContent.WinArg[0] }) + npcText;
                            break;
                        case eBattleWinCondition.ComboNum:
                            string comboText = string.Empty;
                            int currCombo = SingletonObject<Avatar>.GetInst().GetCombo();
                            comboText = "(" + currCombo.ToString() + " / " + sceneContent.WinArg[0].ToString() + ")";
                            lab_battleMode.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820005u, new object[] { sceneContent.WinArg[0] }) + comboText;
                            break;
                        case eBattleWinCondition.KillNpc:
                            MonsterContent mc = HolderManager.m_MonsterHolder.GetStaticInfo(sceneContent.WinArg[0]);
                            if (mc != null)
                            {
                                lab_battleMode.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820001u, new object[] { Common.GetText(mc.NpcName) });
                            }
                            break;
                        case eBattleWinCondition.SurvivalTimeLimit:
                            string timeLmit = string.Empty;
                            int currLimit = (int)SingletonObject<TriggerManager>.GetInst().GetRemainingTime();
                            // Splits the remaining seconds into minutes and seconds and pads each
                            // to two digits; for example, 125 seconds shows as "(00:02:05)".
                            int min = currLimit / 60;
                            int sec = currLimit % 60;
                            timeLmit = "(00:" + (min >= 10 ? min.ToString() : "0" + min.ToString()) + ":" + (sec >= 10 ? sec.ToString() : "0" + sec.ToString()) + ")";
                            lab_battleMode.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820004u, new object[] { sceneContent.WinArg[0] }) + timeLmit;
                            break;
                        // ProtectNpc writes nothing, so the mode label keeps its previous text.
                        case eBattleWinCondition.ProtectNpc:
                            break;
                        case eBattleWinCondition.KillAllMonster:
                            lab_battleMode.Text = Common.GetText(1810005) + " : " + Common.GetText(1820006);
                            break;
                        case eBattleWinCondition.DamagePerHit:
                            string damageText = string.Empty;
                            int currDamage = SingletonObject<TriggerManager>.GetInst().LastDamage;
                            damageText = "(" + currDamage.ToString() + " / " + sceneContent.WinArg[0].ToString() + ")";
                            lab_battleMode.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820007u, new object[] { sceneContent.WinArg[0] }) + damageText;
                            break;
                    }

                    // LoseConditions and LoseArgs are paired by index. Each condition adds its
                    // text, and a localized separator goes between entries but not after the last
                    // one.
                    List<byte> loseList = sceneContent.LoseConditions;
                    string loseText = Common.GetText(1810006) + " : ";
                    for (int i = 0, l = loseList.Count; i < l; i++)
                    {
                        switch ((eBattleLoseCondition)loseList[i])
                        {
                            case eBattleLoseCondition.TimeLimit:
                                string timeText = string.Empty;
                                // Shows elapsed time as limit minus remaining; for example, a
                                // limit of 180 with 50 seconds remaining gives 130, shown as
                                // "(00:02:10)".
                                int currTime = (int)(sceneContent.LoseArgs[i] - SingletonObject<TriggerManager>.GetInst().GetRemainingTime());
                                int minute = currTime / 60;
                                int second = currTime % 60;
                                timeText = "(00:" + (minute >= 10 ? minute.ToString() : "0" + minute.ToString()) + ":" + (second >= 10 ? second.ToString() : "0" + second.ToString()) + ")";
                                loseText = loseText + Common.GetTextS(1830001u, new object[] { sceneContent.LoseArgs[i] }) + timeText;
                                break;
                            case eBattleLoseCondition.BehitLimit:
                                string beHit = string.Empty;
                                beHit = "(" + SingletonObject<TriggerManager>.GetInst().BeHitNum().ToString() + " / " + sceneContent.LoseArgs[i].ToString() + ")";
                                loseText = loseText + Common.GetTextS(1830002u, new object[] { sceneContent.LoseArgs[i] }) + beHit;
                                break;
                            case eBattleLoseCondition.AvatarDead:
                                loseText = loseText + Common.GetText(1830003);
                                break;
                            case eBattleLoseCondition.NpcDead:
                                MonsterContent mcNpc = HolderManager.m_MonsterHolder.GetStaticInfo(sceneContent.LoseArgs[i]);
                                if (mcNpc != null)
                                {
                                    loseText = loseText + Common.GetTextS(1830004u, new object[] { Common.GetText(mcNpc.NpcName) });
                                }
                                break;
                            case eBattleLoseCondition.AvatarHp:
                                string hpText = string.Empty;
                                float currHp = SingletonObject<Avatar>.GetInst().GetHp();
                                float maxHp = SingletonObject<Avatar>.GetInst().GetMaxHp();
                                // The avatar's HP percentage is shown to one decimal place.
                                // Because this is float division, a max HP of 0 gives Infinity or
                                // NaN text rather than an exception.
                                hpText = "(" + (currHp * 100.0f / maxHp).ToString("F1") + "%)";
                                // The stored threshold is divided by 100 before being shown with a
                                // percent sign.
                                loseText = loseText + Common.GetTextS(1830005u, new object[] { (sceneContent.LoseArgs[i] / 100).ToString() + "%" }) + hpText;
                                break;
                            case eBattleLoseCondition.MonsterNum:
                                string monsterNum = string.Empty;
                                int num = SingletonObject<BattleScene>.GetInst().GetMonsterNum();
                                monsterNum = "(" + num.ToString() + " / " + sceneContent.LoseArgs[i].ToString() + ")";
                                loseText = loseText + Common.GetTextS(1830006u, new object[] { sceneContent.LoseArgs[i] }) + monsterNum;
                                break;
                            case eBattleLoseCondition.KillInterval:
                                string killInterval = string.Empty;
                                float lastKill = SingletonObject<TriggerManager>.GetInst().KillInterval();
                                // A value of −1 means no kill has happened yet and shows 0;
                                // otherwise the seconds since the last kill are measured against
                                // Time.time.
                                if (lastKill == -1)
                                {
                                    killInterval = "(0 / " + sceneContent.LoseArgs[i].ToString() + ")";
                                }
                                else
                                {
                                    killInterval = "(" + (Time.time - lastKill).ToString("F1") + " / " + sceneContent.LoseArgs[i].ToString() + ")";
                                }
                                loseText = loseText + Common.GetTextS(1830007u, new object[] { sceneContent.LoseArgs[i] }) + killInterval;
                                break;
                        }
                        if (i != l - 1)
                        {
                            loseText += Common.GetText(1810007);
                        }
                    }

                    // The wave label is reused for the lose text in red-orange and placed directly
                    // under the mode label, offset by its height.
                    lab_battle_wave.Text = loseText;
                    lab_battle_wave.SetColor(new Color(1f, 98f / 255f, 77f / 255f));
                    lab_battleMode.ElementObj.transform.localPosition = Vector3.zero;
                    lab_battle_wave.ElementObj.transform.localPosition = new Vector3(0, -lab_battleMode.LabelSize.y);
                }
            }
        }
    }

    // 设置波数
    public void SetWave(int wave)
    {
        // Stored so that UpdatePanel can show the wave again for Protect battles.
        m_nWave = wave;

        // The wave is shown against a fixed total of 50; every wave change also clears the monster
        // special-skill list.
        lab_battle_wave.Text = Common.GetText(2600009) + " : " + "[22ff22]" + wave.ToString() + " / 50" + "[-]";
        // 每次改变波数重新显示特殊

        ClearSpecialList();
    }

    /// <summary>
    /// Empties the de-duplication list, the entries and the header label, so later SetSpecialSkill
    /// calls can list the same monsters again.
    /// </summary>
    public void ClearSpecialList()
    {
        m_extraSkillList.Clear();
        m_specialComponent.ClearItem();
        lab_monsterSpecialSkill.Text = string.Empty;
    }

    /// <summary>
    /// Adds one line per monster, made of its name followed by the names of its extra skills, which
    /// are the dictionary keys.
    /// </summary>
    public void SetSpecialSkill(int monsterID, Dictionary<int, int> extraSkillDict)
    {
        if (extraSkillDict == null)
        {
            return;
        }
        // A monster already listed is skipped. Its ID is recorded before the static lookup, so a
        // monster with missing static info is still marked as seen.
        if (m_extraSkillList.Contains(monsterID))
        {
            return;
        }

        m_extraSkillList.Add(monsterID);

        MonsterContent mc = HolderManager.m_MonsterHolder.GetStaticInfo(monsterID);
        if (mc == null)
        {
            return;
        }

        string monsterName = "[ffe88c]" + Common.GetText(mc.NpcName) + "[-] ";
        string extra = string.Empty;
        foreach (var item in extraSkillDict)
        {
            SkillUpContent suc = HolderManager.m_SkillUpHolder.GetStaticInfo(item.Key);
            if (suc != null)
            {
                extra = extra + Common.GetText(suc.SkillName) + " ";
            }
        }

        // Only when at least one skill name resolved: it adds the entry, shows the header and
        // places the header 20 units below the bottom of the wave label.
        if (!string.IsNullOrEmpty(extra))
        {
            SetSpecialTip(monsterName + extra);
            lab_monsterSpecialSkill.Text = "[ffe88c]" + Common.GetText(2600010) + "[-]";
            lab_monsterSpecialSkill.ElementObj.transform.localPosition = lab_battle_wave.ElementObj.transform.localPosition - (lab_battle_wave.MyLabel.height + 20) * Vector3.up;
            m_specialComponent.RepositionNow(true);
        }
        else
        {
            lab_monsterSpecialSkill.Text = string.Empty;
        }
        lab_monsterSpecialSkill.SetColor(Color.white);
    }

    // 设置使用物品的使用状态.
    public void UpdateUseItem()
    {
        // Slot 0 reads one fixed item ID and every other slot reads a second one. A found item
        // sets the slot data and starts its cooldown at the item's CD; a missing item clears the
        // slot and its timer.
        for (int i = 0, l = m_useItemList.Count; i < l; i++)
        {
            if (i == 0)
            {
                ItemData id = SingletonObject<ItemManager>.GetInst().FindItem(48000007);
                if (id != null)
                {
                    m_useItemList[i].SetItemData(id);
                    m_useItemList[i].SetCD(id.CD);
                    m_itemTimes[i] = id.CD;
                }
                else
                {
                    m_useItemList[i].SetItemData(null);
                    m_useItemList[i].SetCD(0f);
                    m_itemTimes[i] = 0f;
                }
            }
            else
            {
                ItemData id = SingletonObject<ItemManager>.GetInst().FindItem(48000008);
                if (id != null)
                {
                    m_useItemList[i].SetItemData(id);
                    m_useItemList[i].SetCD(id.CD);
                    m_itemTimes[i] = id.CD;
                }
                else
                {
                    m_useItemList[i].SetItemData(null);
                    m_useItemList[i].SetCD(0f);
                    m_itemTimes[i] = 0f;
                }
            }
        }
    }

    /// <summary>
    /// Opens the pause mediator; the button argument is not used, so this can also be called with
    /// no arguments.
    /// </summary>
    private void OnClickPause(CButton button = null)
    {
        SingletonObject<PauseGameMediator>.GetInst().Open(true);
    }

    private void OnClickMercenary(CButton button)
    {
        // Closes the battle panel first, which clears the item slots, then opens the mercenary
        // view. Its callback loads the current fighting mercenary once the view is open.
        Close(null);
        SingletonObject<MercenaryMediator>.GetInst().FromShop = true;
        SingletonObject<MercenaryMediator>.GetInst().Open(() =>
        {
            MercenaryData mercenary = SingletonObject<MercenaryManager>.GetInst().GetCurrFightMercenary();
            SingletonObject<MercenaryMediator>.GetInst().InitMercenaryInfo(mercenary, false);
        });
    }

    private void OnClickAuto(CButton button = null)
    {
        // The old effect is released before toggling, so the button never carries two effects. A
        // new one is created only when trusteeship ends up on.
        autoButton.ReleaceParticle(eObjectDestroyType.Memory);
        SingletonObject<Avatar>.GetInst().Trusteeship = !SingletonObject<Avatar>.GetInst().Trusteeship;

        m_bUseAuto = SingletonObject<Avatar>.GetInst().Trusteeship;
        if (SingletonObject<Avatar>.GetInst().Trusteeship)
        {
            autoButton.CreateParticle(10002302u, OnLoadEffect);
        }
    }


    /// <summary>
    /// 点击调速
    /// </summary>
    private void OnClickSpeed(CButton button)
    {
        // Toggles the scene's speed flag, remembers the result and lets CheckSpeedButton apply the
        // matching time scale.
        SingletonObject<BattleScene>.GetInst().ChangeBattleSpeed = !SingletonObject<BattleScene>.GetInst().ChangeBattleSpeed;

        m_bSpeed = SingletonObject<BattleScene>.GetInst().ChangeBattleSpeed;
        CheckSpeedButton();
    }

    /// <summary>
    /// Callback once the auto effect has loaded: it scales the effect to 0.8 and sets the
    /// render-queue component's depth to one below the button's.
    /// </summary>
    private void OnLoadEffect(params object[] args)
    {
        if (autoButton.EffectObj != null && autoButton.EffectObj.EffectObj != null)
        {
            autoButton.EffectObj.EffectObj.transform.localScale = new Vector3(0.8f, 0.8f, 0);
            UIParticleRenderQuquq uipqq = autoButton.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
            if (uipqq == null)
            {
                uipqq = autoButton.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
            }
            uipqq.Depth = autoButton.Depth - 1;
        }
    }

    /// <summary>
    /// Does nothing for a null NPC. Otherwise it shows "hp / max" and sets the bar to hp / max, so
    /// 750 of 1000 gives 0.75.
    /// </summary>
    public void SetCityHp(Monster protectNpc)
    {
        if (protectNpc == null)
        {
            return;
        }

        long hp = protectNpc.GetHp();
        long maxHp = protectNpc.GetMaxHp();

        if (protectNpc != null)
        {
            cityHpLabel.Text = hp.ToString() + " / " + maxHp.ToString();
        }
        cityHpBar.SetValue(hp / (float)maxHp);
    }

    /// <summary>
    /// Moves the top anchors 200 units up, the side anchors 200 units out and the bottom anchors
    /// 200 units down, then tweens all of them back to zero over 0.5 seconds.
    /// </summary>
    private void AnimatorMove()
    {
        m_topLeft.localPosition = new Vector3(0, 200, 0);
        m_top.localPosition = new Vector3(0, 200, 0);
        m_topRight.localPosition = new Vector3(0, 200, 0);
        m_left.localPosition = new Vector3(-200, 0, 0);
        m_right.localPosition = new Vector3(200, 0, 0);
        m_bottomLeft.localPosition = new Vector3(0, -200, 0);
        m_bottom.localPosition = new Vector3(0, -200, 0);
        m_bottomRight.localPosition = new Vector3(0, -200, 0);

        TweenPosition.Begin(m_topLeft.gameObject, 0.5f, Vector3.zero);
        TweenPosition.Begin(m_top.gameObject, 0.5f, Vector3.zero);
        TweenPosition.Begin(m_topRight.gameObject, 0.5f, Vector3.zero);
        TweenPosition.Begin(m_left.gameObject, 0.5f, Vector3.zero);
        TweenPosition.Begin(m_right.gameObject, 0.5f, Vector3.zero);
        TweenPosition.Begin(m_bottomLeft.gameObject, 0.5f, Vector3.zero);
        TweenPosition.Begin(m_bottom.gameObject, 0.5f, Vector3.zero);
        TweenPosition.Begin(m_bottomRight.gameObject, 0.5f, Vector3.zero);

        CheckSpeedButton();
    }

    /// <summary>
    /// The fast setting shows the second speed sprite and sets BaseTimeScale to 2, while the normal
    /// setting uses 1. Common.TimeScale is then always reset to 1.
    /// </summary>
    private void CheckSpeedButton()
    {
        // 检测调速.
        if (SingletonObject<BattleScene>.GetInst().ChangeBattleSpeed)
        {
            spr_speed.spriteName = "number_vip2";
            Common.BaseTimeScale = 2.0f;
        }
        else
        {
            spr_speed.spriteName = "number_vip1";
            Common.BaseTimeScale = 1.0f;
        }

        // 触碰调速时，同时影响游戏速度.
        Common.TimeScale = 1.0f;
    }

    /// <summary>
    /// Separate from the start banner: it pops the type icon from scale 10 to 1 and slides the
    /// background in, then TweenPositionCompleted fades the icon out.
    /// </summary>
    public void ShowBattleType()
    {
        spr_typeSpr.SetAlpha(1f);
        spr_typeBg.SetAlpha(1f);
        lab_typeTip.SetAlpha = 1;
        TweenScale ts = TweenScale.Begin(spr_typeSpr.ElementObj, 0.5f, new Vector3(1f, 1f));
        ts.from = new Vector3(10, 10);
        TweenPosition tp = TweenPosition.Begin(spr_typeBg.ElementObj, 0.5f, new Vector3(0f, -16f));
        tp.from = new Vector3(574f, -16f);
        EventDelegate.Add(tp.onFinished, TweenPositionCompleted);
    }

    /// <summary>
    /// Fades the type icon from 1 to 0 over 0.3 seconds after a 1-second delay.
    /// </summary>
    private void TweenPositionCompleted()
    {
        TweenAlpha ta = TweenAlpha.Begin(spr_typeSpr.ElementObj, 0.3f, 0);
        ta.delay = 1f;
        ta.from = 1;
    }

    /// <summary>
    /// 界面更新函数.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (skillBarInfo != null)
        {
            skillBarInfo.UpdateSkill();
        }

        // For example, after SetLeftTimeText(10) and 3.4 seconds elapsed, the text shows (int)6.6
        // = 6. Once elapsed reaches 10, the frame and text fade out and the countdown stops.
        if (m_showTextTime > 0)
        {
            m_updateTextTime += Time.deltaTime;
            if (m_updateTextTime >= m_showTextTime)
            {
                TweenAlpha.Begin(leftTimeobj, 0.5f, 0.0f);
                TweenAlpha.Begin(leftTimelabel.ElementObj, 0.5f, 0.0f);
                m_showTextTime = 0;
            }
            else
            {
                leftTimelabel.Text = Common.GetTextS(2600002u, new object[] { "[22ff22] " + (int)(m_showTextTime - m_updateTextTime) + " [-]" });
            }
        }

        // 更新物品.
        if (m_useItemList != null)
        {
            // While the trigger manager reports a pause, the item cooldowns do not advance.
            bool isPause = SingletonObject<TriggerManager>.GetInst().IsPause;
            if (!isPause)   // 暂停游戏时道具计时也应暂停.
            {
                for (int i = 0; i < 2; i++)
                {
                    // Stops early when fewer slots exist, for example in Tower battles, where no
                    // slots are built.
                    if (i >= m_useItemList.Count)
                    {
                        break;  // 没装备道具时不用更新.
                    }
                    // Pushes the remaining time to the slot, then subtracts this frame's delta;
                    // once it reaches zero or less it is clamped to 0 and the slot is shown as
                    // ready.
                    if (m_itemTimes[i] > 0)
                    {
                        m_useItemList[i].SetCD(m_itemTimes[i]);
                        m_itemTimes[i] -= Time.deltaTime;
                    }
                    else
                    {
                        m_itemTimes[i] = 0;
                        m_useItemList[i].SetCD(0);
                    }
                }
            }
        }

        UpdateTowerCondition();

        if (m_bStartUpdate)
        {
            // Fill is remaining time divided by 3, so 1.5 seconds left gives a half-filled floor.
            m_csComFloor.SetFillAmount(m_tCombo_Timer.GetLeftRealTime() / 3.0f);
        }
    }

    /// <summary>
    /// Restarts the countdown from zero elapsed, shows the full time at once and fades the frame
    /// and text in over 0.5 seconds.
    /// </summary>
    public void SetLeftTimeText(float time)
    {
        m_showTextTime = time;
        m_updateTextTime = 0;
        leftTimelabel.Text = Common.GetTextS(2600002u, new object[] { "[22ff22] " + time + " [-]" });
        TweenAlpha.Begin(leftTimeobj, 0.5f, 1.0f);
        TweenAlpha.Begin(leftTimelabel.ElementObj, 0.5f, 1.0f);
    }

    public void CreateComboWord(int combo, FlyWordType Type = FlyWordType.ComboWord)
    {
        // Capped at 9999 so the number never needs more than the four digit sprites.
        if (combo >= 9999)
        {
            combo = 9999;
        }
        string str = combo.ToString();

        // Shown only at or above the threshold. With the threshold at 3, a count of 2 is ignored;
        // a count of 5 is shown and becomes the new threshold, so a later 5 still shows but a 4
        // does not.
        if (combo >= combos)
        {
            comboComponent.SetActive(true);
            m_tCombo_Timer.SetDateTimer(3.0f);
            m_bStartUpdate = true;
            // Each character of the number selects the sprite "combo_" plus that digit, and the
            // unused digit sprites are hidden.
            for (int i = 0, l = str.Length; i < l; i++)
            {
                if (i < comboSprites.Length)
                {
                    comboSprites[i].SetActive(true);
                    UITool.LoadSprite(comboSprites[i], "atlas_ui_singlegame", "combo_" + str[i]);
                }
            }
            for (int i = str.Length; i < comboSprites.Length; i++)
            {
                comboSprites[i].SetActive(false);
            }

            // Restarts a 0.2-second pop from scale 1 to 1.6 on the digits' parent, using
            // BounceOut.
            comboScale = TweenScale.Begin(comboObj, 0.2f, Vector3.one);
            comboScale.@from = Vector3.one;
            comboScale.@to = new Vector3(1.6f, 1.6f, 1);
            comboScale.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.AddCurve);
            comboScale.method = UITweener.Method.BounceOut;

            comboTitle.SetSprite("combo_state");

            combos = combo;
        }
    }

    /// <summary>
    /// Starts alpha fades on the title and on every digit; OnComboAlphaFinish runs when the title's
    /// tween finishes. Returns early if AddEvent has not bound the widgets.
    /// </summary>
    public void OnComboBreakFinish()
    {
        if (comboTitle == null)
        {
            return;
        }
        comboTitle.GetTweenAlpha().Begin(comboTitle.ElementObj, 1f, 0, 0.5f, 0, AnimationCurveTool.CurveBaseType.AddCurve, UITweener.Method.BounceOut, UITweener.Style.Once, 0, null);
        for (int i = 0, l = comboSprites.Length; i < l; i++)
        {
            comboSprites[i].GetTweenAlpha().Begin(comboSprites[i].ElementObj, 1f, 0, 0.5f, 0, AnimationCurveTool.CurveBaseType.AddCurve, UITweener.Method.BounceOut, UITweener.Style.Once, 0, null);
        }
        comboTitle.GetTweenAlpha().SetFinishDelegate(OnComboAlphaFinish, true);
        // The threshold goes back to 3 at once, so a new combo can show even before the fade has
        // finished.
        combos = 3;
    }

    //Number清空.进行水平,位置
    //skill清空,倒计时底图关闭
    private void OnComboAlphaFinish()
    {
        // Each digit loses its tween delegates, has its tween reset, is blanked and is set back to
        // full alpha, so the next combo appears fully visible.
        for (int i = 0, l = comboSprites.Length; i < l; i++)
        {
            UITweenControl<TweenAlpha> taTemp = comboSprites[i].GetTweenAlpha();
            if (taTemp != null)
            {
                taTemp.RemoveEventDelegate();
            }
            taTemp.Reset(comboSprites[i].ElementObj);
            comboSprites[i].SetSprite(string.Empty);
            comboSprites[i].SetAlpha(1.0f);
        }
        // Undoes any scale left by the pop tween, then resets the title's tween and alpha the same
        // way before hiding the group and stopping the fill updates.
        comboObj.transform.localScale = Vector3.one;

        UITweenControl<TweenAlpha> ta = comboTitle.GetTweenAlpha();
        ta.RemoveEventDelegate();
        comboTitle.SetAlpha(1.0f);
        ta.Reset(comboTitle.ElementObj);

        comboComponent.SetActive(false);
        m_bStartUpdate = false;
    }

    /// <summary>
    /// The value goes straight to the bar, so callers pass it already normalized.
    /// </summary>
    public void SetMercenaryHp(float value)
    {
        mercenaryHpBar.SetValue(value);
    }

    /// <summary>
    /// Shows the level with a "Lv." prefix.
    /// </summary>
    public void SetMercenaryLevel(int level)
    {
        mercenaryLevel.Text = "Lv." + level.ToString();
    }

    public override void Close(CButton source = null)
    {
        // After the base close, the slot entries and the slot list are cleared, so the next
        // UpdatePanel builds two fresh slots.
        base.Close(source);
        if (m_dynamicComponent != null)
        {
            m_dynamicComponent.ClearItem();
        }
        m_useItemList.Clear();
    }
}
