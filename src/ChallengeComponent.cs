/*
 * Builds and drives one challenge panel inside a parent dynamic component, plus ChallengeAward,
 * which fills one reward slot in that panel's award list. SetChallengeInfo is the central step: it
 * reads the static challenge config and the player's progress record, then picks one of three
 * layouts by BattleType. The three layouts are a three-mode selector for ids 1001–1003, a
 * tower-floor view paged through ids from 2001, and a floor-and-difficulty view with a limited
 * number of resets. Button and popup handlers change shared AvatarDataManager state and then call
 * SetChallengeInfo again to redraw. Update must be called repeatedly to refresh the
 * reset-countdown labels, and Close releases the icon texture loaded for the current challenge.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeComponent
{
    CButton btn_explain = null;
    CUITexture tex_titleBg = null;
    CLabel lab_title = null;
    CUITexture tex_bg = null;
    CPopupList pop_selectMode = null;
    CLabel lab_currMode = null;
    CDynamicComponent m_awardComponent = null;
    CLabel lab_award = null;
    CButton btn_reset = null;
    CButton btn_resetforver = null;
    CButton btn_enter = null;
    CLabel lab_process = null;
    CLabel lab_lock = null;
    CLabel lab_towerFloor = null;
    CLabel lab_towerWinCondition = null;
    CLabel lab_towerLoseCondition = null;
    CLabel lab_forbidden = null;
    CLabel lab_forverFloor = null;
    CLabel lab_forverDifficulty = null;
    CButton btn_last = null;
    CButton btn_next = null;
    CLabel lab_towerNum = null;

    /// <summary>
    /// Group objects toggled as whole blocks; the constructor resolves each one as the transform
    /// parent of a specific widget, not by name.
    /// </summary>
    GameObject lockObj = null;
    GameObject unlockObj = null;
    GameObject firstObj = null;
    GameObject shouhuObj = null;
    GameObject towerObj = null;
    GameObject forverObj = null;

    /// <summary>
    /// Receives every ChallengeAward wrapper created while reward slots are filled for the tower or
    /// first-clear lists.
    /// </summary>
    List<ChallengeAward> awardList = new List<ChallengeAward>();

    /// <summary>
    /// Progress record for the challenge shown last; OnClickEnter and OnClickExplain read its
    /// ChallengeID rather than m_nChallengeID.
    /// </summary>
    BattleData m_battleData = null;
    /// <summary>
    /// Id of the challenge being shown; SetChallengeInfo sets it before the progress lookup, so it
    /// can change even when m_battleData keeps the earlier record. Tower paging, the reset
    /// handlers, Close and Update all read it.
    /// </summary>
    int m_nChallengeID = 0;
    BaseMediator m_parentMediator = null;

    GameObject notOpenObj = null;
    GameObject OpenObj = null;
    CLabel lab_openCondition = null;

    CLabel lab_resetTowerTime = null;
    CLabel lab_resetForverTime = null;

    CPanel m_panel;

    /// <summary>
    /// Adds the "component_challenge" item to the parent, resolves every widget by its element name
    /// and wires the click and selection handlers. Nothing is displayed until SetChallengeInfo is
    /// called.
    /// </summary>
    public ChallengeComponent(CDynamicComponent parent, BaseMediator parentMediator)
    {
        m_parentMediator = parentMediator;

        var panel = parent.AddItem("component_challenge", true);
        m_panel = panel;
        btn_explain = panel.GetElementBase("(Button)explain", true) as CButton;
        btn_explain.SetClickDelegate(OnClickExplain);

        tex_titleBg = panel.GetElementBase("(Texture)titlebg", true) as CUITexture;
        lab_title = panel.GetElementBase("(Label)title", true) as CLabel;
        tex_bg = panel.GetElementBase("(Texture)bg", true) as CUITexture;
        pop_selectMode = panel.GetElementBase("(PopupList)selectmode", true) as CPopupList;
        pop_selectMode.SetSelectionChange(OnSelectChange);
        lab_currMode = panel.GetElementBase("(Label)mode", true) as CLabel;

        lab_towerFloor = panel.GetElementBase("(Label)floor", true) as CLabel;
        lab_towerWinCondition = panel.GetElementBase("(Label)wincondition", true) as CLabel;
        lab_towerLoseCondition = panel.GetElementBase("(Label)losecondition", true) as CLabel;

        m_awardComponent = panel.GetElementBase("(DynamicComponent2)awardlist", true) as CDynamicComponent;
        lab_award = panel.GetElementBase("(Label)award", true) as CLabel;

        btn_reset = panel.GetElementBase("(Button)reset", true) as CButton;
        btn_reset.SetClickDelegate(OnClickReset);

        btn_resetforver = panel.GetElementBase("(Button)resetforver", true) as CButton;
        btn_resetforver.SetClickDelegate(OnClickResetForver);

        btn_enter = panel.GetElementBase("(Button)start", true) as CButton;
        btn_enter.SetClickDelegate(OnClickEnter);

        lab_process = panel.GetElementBase("(Label)process", true) as CLabel;
        lab_lock = panel.GetElementBase("(Label)locked", true) as CLabel;

        btn_last = panel.GetElementBase("(Button)last", true) as CButton;
        btn_last.SetClickDelegate(OnClickLast);
        btn_next = panel.GetElementBase("(Button)next", true) as CButton;
        btn_next.SetClickDelegate(OnClickNext);
        lab_towerNum = panel.GetElementBase("(Label)towernum", true) as CLabel;

        lab_forverFloor = panel.GetElementBase("(Label)forver_floor", true) as CLabel;
        lab_forverDifficulty = panel.GetElementBase("(Label)forver_difficulty", true) as CLabel;

        lab_openCondition = panel.GetElementBase("(Label)condition", true) as CLabel;
        lab_forbidden = panel.GetElementBase("(Label)forbidden", true) as CLabel;
        lab_resetTowerTime = panel.GetElementBase("(Label)resettowertime", true) as CLabel;
        lab_resetForverTime = panel.GetElementBase("(Label)resetforvertime", true) as CLabel;

        // These lookups depend on the prefab hierarchy: moving a label or button under another
        // parent changes which block SetActive shows or hides.
        lockObj = lab_lock.ElementObj.transform.parent.gameObject;
        unlockObj = lab_process.ElementObj.transform.parent.gameObject;
        shouhuObj = pop_selectMode.ElementObj.transform.parent.gameObject;
        towerObj = lab_towerWinCondition.ElementObj.transform.parent.gameObject;
        forverObj = lab_forverFloor.ElementObj.transform.parent.gameObject;

        notOpenObj = lab_openCondition.ElementObj.transform.parent.gameObject;
        OpenObj = btn_enter.ElementObj.transform.parent.gameObject;
    }

    /// <summary>
    /// Passes the index straight to the popup; OnSelectChange maps items 0, 1 and 2 to challenges
    /// 1001, 1002 and 1003.
    /// </summary>
    public void SetSelection(int protectMode)
    {
        pop_selectMode.SetSelection(protectMode);
    }

    /// <summary>
    /// Redraws the whole panel for one challenge id. It returns with nothing changed if the static
    /// config is missing, and after updating only m_nChallengeID if the progress record is missing.
    /// It can be called again at any time; each branch sets the visibility of every block it uses.
    /// </summary>
    public void SetChallengeInfo(int nChallengeID)
    {
        ChallengeContent tContent = HolderManager.m_ChallengeHolder.GetStaticInfo(nChallengeID);
        if (tContent == null)
            return;
        m_nChallengeID = nChallengeID;
        BattleData tData = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetBattleData(nChallengeID);
        if (tData == null)
            return;
        m_battleData = tData;

        // The icon loaded here is the one Close releases, keyed by the current challenge's icon
        // name.
        UITool.LoadIconTexture(tex_titleBg, "escort_title", eResType.Public);
        UITool.LoadIconTexture(tex_bg, tContent.icon, eResType.Public);
        lab_title.Text = Common.GetText(tContent.Name);
        btn_enter.Text = Common.GetText(1800010);

        // Type 1 has three difficulty modes, which are the fixed challenges 1001, 1002 and 1003,
        // each with its own lock flag.
        if (tContent.BattleType == 1)
        {
            notOpenObj.SetActive(false);
            OpenObj.SetActive(true);

            string lowProtectModeName = Common.GetText(1800002);
            string middleProtectModeName = Common.GetText(1800003);
            string highProtectModeName = Common.GetText(1800004);

            // A locked mode gets the 1800005 text appended to its name. For example, if 1002 is
            // locked, the middle entry reads as its name plus that suffix, both here and in the
            // popup list.
            BattleData lowData = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetBattleData(1001);
            if(lowData != null && lowData.Lock == 1)
            {
                lowProtectModeName += Common.GetText(1800005);
            }

            BattleData middleData = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetBattleData(1002);
            if (middleData != null && middleData.Lock == 1)
            {
                middleProtectModeName += Common.GetText(1800005);
            }

            BattleData highData = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetBattleData(1003);
            if (highData != null && highData.Lock == 1)
            {
                highProtectModeName += Common.GetText(1800005);
            }

            // Mode values other than 1, 2 or 3 leave lab_currMode showing its previous text.
            if (tContent.Mode == 1)
            {
                lab_currMode.Text = lowProtectModeName;
            }
            else if (tContent.Mode == 2)
            {
                lab_currMode.Text = middleProtectModeName;
            }
            else if (tContent.Mode == 3)
            {
                lab_currMode.Text = highProtectModeName;
            }
           
            // The order must stay low, middle, high, because OnSelectChange maps popup positions
            // 0–2 to challenges 1001–1003 by comparing these exact strings.
            List<string> list = new List<string>();
            list.Add(lowProtectModeName);
            list.Add(middleProtectModeName);
            list.Add(highProtectModeName);
            pop_selectMode.SetActive(true);
            pop_selectMode.SetText(list);
            
            shouhuObj.SetActive(true);
            towerObj.SetActive(false);
            forverObj.SetActive(false);

            lab_towerFloor.Text = string.Empty;
            lab_towerWinCondition.Text = string.Empty;
            lab_towerLoseCondition.Text = string.Empty;

            // A locked mode hides enter, reset and the award block, so only the lock text remains
            // in the content area.
            if (tData.Lock == 1)
            {
                lockObj.SetActive(true);
                unlockObj.SetActive(false);
                lab_lock.Text = Common.GetText(1800013);
                tex_bg.SetGrayscale(true);
                btn_enter.SetActive(false);
                btn_reset.SetActive(false);
                lab_award.ElementObj.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                lockObj.SetActive(false);
                unlockObj.SetActive(true);
                tex_bg.SetGrayscale(false);
                // Shows progress as wave over maximum; for example, Wave 3 with MaxWave 10 gives
                // the 1800008 text followed by "3 / 10".
                lab_process.Text = Common.GetText(1800008) + tData.Wave.ToString() + " / " + tContent.MaxWave.ToString();
                btn_enter.SetActive(true);
                lab_award.ElementObj.transform.parent.gameObject.SetActive(true);
                // First-clear rewards appear only while First is 1. Each FirstAward entry supplies
                // list[0] as the item id and list[1] as the quantity or quality argument, and the
                // list is cleared first so slots from an earlier redraw do not pile up.
                if (tData.First == 1)
                {
                    m_awardComponent.ClearItem();
                    for (int i = 0, max = tContent.FirstAward.Count; i < max; ++i)
                    {
                        ChallengeAward tAward = new ChallengeAward(m_awardComponent);
                        tAward.SetItemInfo(tContent.FirstAward[i].list[0], tContent.FirstAward[i].list[1], tContent.BattleType);
                        awardList.Add(tAward);
                    }
                    m_awardComponent.RepositionNow();
                    lab_award.Text =Common.GetText(1800009);
                }
                else
                {
                    lab_award.Text = string.Empty;
                    m_awardComponent.ClearItem();
                }
                // Reset appears only after progress past the first wave; OnClickReset sets Wave to
                // 0, which hides the button again on the redraw.
                if (tData.Wave > 1)
                {
                    btn_reset.SetActive(true);
                    btn_reset.Text = Common.GetText(1800011);
                }
                else
                {
                    btn_reset.SetActive(false);
                }
                
            }
        }
        else if (tContent.BattleType == 2)
        {

            // Whether the tower is open depends on the lock flag of challenge 2001, whatever floor
            // id is being shown.
            BattleData prevTowerData = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetBattleData(2001);
            if(prevTowerData.Lock == 1) 
            {
                notOpenObj.SetActive(true);
                OpenObj.SetActive(false);
                // The unlock hint names the prerequisite from 2001's UnlockArgs. A mode name is
                // appended only when that prerequisite is a type 1 challenge with Mode 1–3.
                ChallengeContent tChallengeContent = HolderManager.m_ChallengeHolder.GetStaticInfo(2001);
                if (tChallengeContent != null)
                {
                    ChallengeContent tPreConfig = HolderManager.m_ChallengeHolder.GetStaticInfo(tChallengeContent.UnlockArgs);
                    if(tPreConfig != null)
                    {
                        string modeName = string.Empty;
                        if (tPreConfig.BattleType == 1)
                        {
                            if (tPreConfig.Mode == 1)
                            {
                                modeName = Common.GetText(1800002);
                            }
                            else if (tPreConfig.Mode == 2)
                            {
                                modeName = Common.GetText(1800003);
                            }
                            else if (tPreConfig.Mode == 3)
                            {
                                modeName = Common.GetText(1800004);
                            }

                        }
                        lab_openCondition.Text = Common.GetTextS(1810015, new object[] { Common.GetText(tContent.Name), Common.GetText(tPreConfig.Name) + modeName });
                    }
                }

            }
            else
            {
                notOpenObj.SetActive(false);
                OpenObj.SetActive(true);

                pop_selectMode.SetActive(false);
                
                lab_award.ElementObj.transform.parent.gameObject.SetActive(true);
                lab_award.Text = Common.GetText(2300002);

                // The floor label is formatted from the config's Mode value, not from the
                // challenge id.
                lab_towerFloor.Text = Common.GetTextS(1810004, new object[] { tContent.Mode });

                // Remaining tower attempts are shown over a fixed 3, with [rrggbb]…[-] color tags:
                // green when above zero, red "0" otherwise. OnClickEnter rebuilds the same string
                // after a purchase, so both formats must stay in step.
                if (SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerNum > 0)
                {
                    lab_towerNum.Text = Common.GetText(1810009) + " [22ff22]"+SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerNum.ToString()+"[-]/"+3.ToString();
                }
                else
                {
                    lab_towerNum.Text = Common.GetText(1810009) + " [ff2222]0[-]/" + 3.ToString();
                }
                // Must run after m_nChallengeID has been set above, because the last/next
                // visibility is computed from it.
                SetTowerButtonState();
                shouhuObj.SetActive(false);
                towerObj.SetActive(true);
                forverObj.SetActive(false);

                // Unlike type 1, the tower always lists FirstAward, with no check of the First
                // flag.
                m_awardComponent.ClearItem();
                for (int i = 0, max = tContent.FirstAward.Count; i < max; ++i)
                {
                    ChallengeAward tAward = new ChallengeAward(m_awardComponent);
                    tAward.SetItemInfo(tContent.FirstAward[i].list[0], tContent.FirstAward[i].list[1], tContent.BattleType);
                    awardList.Add(tAward);
                }
                m_awardComponent.RepositionNow();

                // The forbidden-summon note and the win and lose texts come from the scene config
                // of the challenge's map. If that config is missing, all three labels keep their
                // previous text.
                int nMapID = tContent.MapID;
                SceneContent sConfig = HolderManager.m_SceneHolder.GetStaticInfo(nMapID);
                if (sConfig != null)
                {
                    if(sConfig.ForbiddenSummon)
                    {
                        lab_forbidden.Text = Common.GetText(1810016);
                    }
                    else 
                    {
                        lab_forbidden.Text = string.Empty;
                    }
                    // LoseConditions and LoseArgs are parallel lists read by the same index. The
                    // 1810007 separator goes between entries but not after the last one; for
                    // example, [TimeLimit, AvatarDead] gives the label, the time text and then the
                    // separator followed by the death text.
                    List<byte> losecondition = sConfig.LoseConditions;
                    string finalLose = Common.GetText(1810006) +" : ";
                    for (int i = 0, max = losecondition.Count; i < max; ++i)
                    {
                        switch ((eBattleLoseCondition)losecondition[i])
                        {
                            case eBattleLoseCondition.TimeLimit:
                                finalLose += Common.GetTextS(1830001, new object[] { sConfig.LoseArgs[i] });
                                break;
                            case eBattleLoseCondition.BehitLimit:
                                finalLose += Common.GetTextS(1830002, new object[] { sConfig.LoseArgs[i] });
                                break;
                            case eBattleLoseCondition.AvatarDead:
                                finalLose += Common.GetText(1830003);
                                break;
                            case eBattleLoseCondition.NpcDead:
                                // If the monster config is missing, this entry adds no text, but
                                // the separator after it is still appended.
                                MonsterContent mConfig = HolderManager.m_MonsterHolder.GetStaticInfo(sConfig.LoseArgs[i]);
                                if(mConfig != null)
                                {
                                    finalLose += Common.GetTextS(1830004, new object[] { Common.GetText(mConfig.NpcName) });
                                }
                                break;
                            case eBattleLoseCondition.AvatarHp:
                                // Integer division turns the stored value into a percentage, so
                                // 5000 shows as "50%" and 2550 shows as "25%".
                                finalLose += Common.GetTextS(1830005, new object[] { (sConfig.LoseArgs[i] / 100)+"%" });
                                break;
                            case eBattleLoseCondition.MonsterNum:
                                finalLose += Common.GetTextS(1830006, new object[] { sConfig.LoseArgs[i] });
                                break;
                            case eBattleLoseCondition.KillInterval:
                                finalLose += Common.GetTextS(1830007, new object[] { sConfig.LoseArgs[i] });
                                break;
                        }
                        if (i != max - 1)
                        {
                            finalLose += Common.GetText(1810007);
                        }
                    }
                    lab_towerLoseCondition.Text = finalLose;

                    // Only WinArg[0] is used. ProtectNpc, unknown values and a KillNpc whose
                    // monster config is missing leave the win label unchanged.
                    switch ((eBattleWinCondition)sConfig.WinCondition)
                    {
                        case eBattleWinCondition.Wave:
                            lab_towerWinCondition.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820002, new object[] { sConfig.WinArg[0] });
                            break;
                        case eBattleWinCondition.AppointMonsterNum:
                            lab_towerWinCondition.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820003, new object[] { sConfig.WinArg[0] });
                            break;
                        case eBattleWinCondition.ComboNum:
                            lab_towerWinCondition.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820005, new object[] { sConfig.WinArg[0] });
                            break;
                        case eBattleWinCondition.KillNpc:
                            MonsterContent tsonConfig = HolderManager.m_MonsterHolder.GetStaticInfo(sConfig.WinArg[0]);
                            if(tsonConfig != null)
                            {
                                lab_towerWinCondition.Text = Common.GetText(1810005) + " : "+Common.GetTextS(1820001, new object[] { Common.GetText(tsonConfig.NpcName) });
                            }
                            break;
                        case eBattleWinCondition.SurvivalTimeLimit:
                            lab_towerWinCondition.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820004, new object[] { sConfig.WinArg[0] });
                            break;
                        case eBattleWinCondition.ProtectNpc:
                            break;
                        case eBattleWinCondition.KillAllMonster:
                            lab_towerWinCondition.Text = Common.GetText(1810005) + " : " + Common.GetText(1820006);
                            break;
                        case eBattleWinCondition.DamagePerHit:
                            lab_towerWinCondition.Text = Common.GetText(1810005) + " : " + Common.GetTextS(1820007, new object[] { sConfig.WinArg[0] });
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        else if (tContent.BattleType == 3)
        {
            // Type 3 takes its prerequisite from its own UnlockArgs, while the tower takes it from
            // challenge 2001.
            if(tData.Lock == 1)
            {
                notOpenObj.SetActive(true);
                OpenObj.SetActive(false);
                ChallengeContent tPreConfig = HolderManager.m_ChallengeHolder.GetStaticInfo(tContent.UnlockArgs);
                if (tPreConfig != null)
                {
                    string modeName = string.Empty;
                    if (tPreConfig.BattleType == 1)
                    {
                        if (tPreConfig.Mode == 1)
                        {
                            modeName = Common.GetText(1800002);
                        }
                        else if (tPreConfig.Mode == 2)
                        {
                            modeName = Common.GetText(1800003);
                        }
                        else if (tPreConfig.Mode == 3)
                        {
                            modeName = Common.GetText(1800004);
                        }

                    }
                    lab_openCondition.Text = Common.GetTextS(1810015, new object[] { Common.GetText(tContent.Name), Common.GetText(tPreConfig.Name) + modeName });
                }
            }
            else
            {
                notOpenObj.SetActive(false);
                OpenObj.SetActive(true);
                shouhuObj.SetActive(false);
                towerObj.SetActive(false);
                forverObj.SetActive(true);
                btn_resetforver.SetActive(true);
                btn_resetforver.Text=Common.GetText(1810013);
                // A difficulty of 0 or below clears the label; higher values are shown in red
                // after the 2600008 text.
                int currDiffculty = SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverDifficulty;
                if(currDiffculty > 0)
                {
                    lab_forverDifficulty.Text = "[ff2222]"+ Common.GetText(2600008) + " " + currDiffculty + "[-]";
                }
                else
                {
                    lab_forverDifficulty.Text = string.Empty;
                }


                pop_selectMode.SetActive(false);
                lab_award.ElementObj.transform.parent.gameObject.SetActive(false);
                
                int nForverFloor = SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor ;
                // The stored floor counts cleared floors, so the display adds one: ForverFloor 0
                // shows floor 1.
                lab_forverFloor.Text = Common.GetTextS(1810012, new object[] { nForverFloor+1 }); 

                m_awardComponent.ClearItem();
                
            }
        }
        // Runs after every branch, so the grayscale set here is the final state of tex_bg as well.
        // A BattleType outside 1–3 leaves notOpenObj as it was, and this block then follows that
        // earlier state.
        if(notOpenObj.activeSelf == true)
        {
            tex_titleBg.SetGrayscale(true);
            tex_bg.SetGrayscale(true);
            btn_explain.SetGrayscale(true);
            btn_explain.EnabledEvent(false);
        }
        else
        {
            tex_titleBg.SetGrayscale(false);
            tex_bg.SetGrayscale(false);
            btn_explain.SetGrayscale(false);
            btn_explain.EnabledEvent(true);
        }
       
    }

    //0 初级 1 中级 2 高级
    void OnSelectChange(CPopupList pPopupList, string value)
    {
        // Matches the chosen text against the popup items by position. Position 0, 1 or 2 sets
        // CurrProtectMode to the same number and redraws with challenge 1001, 1002 or 1003. If two
        // item texts were identical, the earlier position would win.
        List<string> tList = pop_selectMode.GetItem();
        if (value == tList[0])
        {
            SingletonObject<AvatarDataManager>.GetInst().CurrProtectMode = 0;
            SetChallengeInfo(1001);
        }
        else if (value == tList[1])
        {
            SingletonObject<AvatarDataManager>.GetInst().CurrProtectMode = 1;
            SetChallengeInfo(1002);
        }
        else if (value == tList[2])
        {
            SingletonObject<AvatarDataManager>.GetInst().CurrProtectMode = 2;
            SetChallengeInfo(1003);
        }
    }

    /// <summary>
    /// Tower floors are consecutive ids from 2001. "Last" is hidden at 2001 or below, and "next" is
    /// hidden once the id reaches 2001 plus TowerFloor; with TowerFloor 3, ids 2001 to 2004 can be
    /// reached.
    /// </summary>
    void SetTowerButtonState()
    {
        if(m_nChallengeID <= 2001)
        {
            btn_last.SetActive(false);
        }
        else
        {
            btn_last.SetActive(true);
        }
        if (m_nChallengeID >= 2001+SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerFloor)
        {
            btn_next.SetActive(false);
        }
        else
        {
            btn_next.SetActive(true);
        }
    }

    /// <summary>
    /// CurrTowerLevel moves in step with the id, and it changes even when SetChallengeInfo returns
    /// early because the new id has no config.
    /// </summary>
    void OnClickLast(CButton button)
    {
        SetChallengeInfo(m_nChallengeID - 1);
        SingletonObject<AvatarDataManager>.GetInst().CurrTowerLevel -= 1;
    }

    void OnClickNext(CButton button)
    {
        SetChallengeInfo(m_nChallengeID + 1);
        SingletonObject<AvatarDataManager>.GetInst().CurrTowerLevel += 1;
    }

    /// <summary>
    /// Asks for confirmation first. On OK it zeroes Wave on the in-memory progress record and
    /// redraws, which also hides the reset button.
    /// </summary>
    void OnClickReset(CButton button)
    {
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(1810011), (mClickType) =>
        {
            if (mClickType == PopFrameMediator.ClickType.clickOk)
            {
                BattleData tData = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetBattleData(m_nChallengeID);
                if (tData == null)
                    return;
                tData.Wave = 0;
                SetChallengeInfo(m_nChallengeID);
            }
        });
    }

    /// <summary>
    /// Resetting is refused while no floor has been cleared. The allowed resets are the
    /// ForverChallengeNum effect value plus one; for example, an effect of 2 allows 3, and after 1
    /// reset the dialog reports 2 remaining.
    /// </summary>
    void OnClickResetForver(CButton button)
    {
        int forverFloor = SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor;
        if(forverFloor <= 0)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(1810019));
            return;
        }
        int totalResetNum = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.ForverChallengeNum)+1;
        byte currResetNum = SingletonObject<AvatarDataManager>.GetInst().ForverData.ResetForver;
        if (currResetNum >= totalResetNum)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(1810020), Color.red);
            return;
        }
        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(1810014, new object[] { totalResetNum-currResetNum}), (mClickType) =>
        {
            if (mClickType == PopFrameMediator.ClickType.clickOk)
            {
                // Clearing the floor and counting the reset both happen before the redraw, so the
                // floor label and Update's remaining count show the new values.
                SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor = 0;
                SingletonObject<AvatarDataManager>.GetInst().ForverData.ResetForver += 1;
                SetChallengeInfo(m_nChallengeID);

                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(1810017));
            }
        });
    }

    /// <summary>
    /// A tower entry with no attempts left becomes a purchase offer instead of an entry, and the
    /// method returns; the player must press enter again after buying.
    /// </summary>
    void OnClickEnter(CButton button)
    {
        if (m_battleData == null)
            return;
        ChallengeContent tContent = HolderManager.m_ChallengeHolder.GetStaticInfo(m_battleData.ChallengeID);
        if (tContent == null)
            return;

        if (tContent.BattleType == 2 && SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerNum <= 0)
        {
            int towerBuyNum = SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerBuyNum;
            // The price rises by 20 per earlier purchase: the first purchase costs 20 and the
            // third costs 60.
            int price = 20 * (towerBuyNum + 1);
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(1810008, new object[] { price }), (mClickType) =>
            {
                if (mClickType == PopFrameMediator.ClickType.clickOk)
                {
                    // The diamond check runs before any state changes. Attempts and the purchase
                    // count rise, and AddDiamond deducts the price, only when the check passes.
                    if (SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-price, SingletonObject<ChallengeMediator>.GetInst(), true) == true)
                    {
                        SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerNum += 1;
                        SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerBuyNum += 1;
                        SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-price, true);
                        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(1810010),Color.green);
                        lab_towerNum.Text = Common.GetText(1810009) + " [22ff22]" + SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerNum.ToString() + "[-]/" + 3.ToString();

                    }
                }
            });
            return;
        }

        // The player position is recorded before the Home-to-Battle transition, whose callback
        // loads the challenge's map as a battle scene.
        SingletonObject<HomeScene>.GetInst().RecordPlayerPosition();
        SingletonObject<CLoadingManager>.GetInst().JumpTo(eGameState.Home, eGameState.Battle, delegate()
        {
            SingletonObject<CBattleSceneLoading>.GetInst().EnterScene((uint)tContent.MapID);
        });
        SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID = m_battleData.ChallengeID;
    }

    /// <summary>
    /// Shows the rule text named by the challenge's ExplainID; it does nothing until a progress
    /// record has been loaded.
    /// </summary>
    void OnClickExplain(CButton button)
    {
        if (m_battleData == null)
            return;
        ChallengeContent tContent = HolderManager.m_ChallengeHolder.GetStaticInfo(m_battleData.ChallengeID);
        if (tContent == null)
            return;
        SingletonObject<RuleMediator>.GetInst().SetRule(Common.GetText(tContent.ExplainID));
    }

    public void Close()
    {
        ChallengeContent tContent = HolderManager.m_ChallengeHolder.GetStaticInfo(m_nChallengeID);
        if (tContent == null)
            return;
        UITool.ReleaseTexture(tContent.icon,eResType.Public);
    }

    /// <summary>
    /// Refreshes the reset countdowns and must be called each frame or tick to keep them current.
    /// Because it checks activeInHierarchy, the labels are cleared while the open block or any of
    /// its parents is hidden.
    /// </summary>
    public void Update()
    {
        ChallengeContent tContent = HolderManager.m_ChallengeHolder.GetStaticInfo(m_nChallengeID);
        if (tContent == null)
            return;
        if(tContent.BattleType == 2)
        {
            if(OpenObj.activeInHierarchy == true)
            {
                int resetTowerLeftTime = SingletonObject<CTimerManager>.GetInst().GetTowerLeftTime();
                lab_resetTowerTime.Text = Common.GetText(1810018) + Common.TimeToString(resetTowerLeftTime);
            }
            else
            {
                lab_resetTowerTime.Text = string.Empty;
            }
        }
        else if(tContent.BattleType == 3)
        {
            if (OpenObj.activeInHierarchy == true)
            {
                int resetForverLeftTime = SingletonObject<CTimerManager>.GetInst().GetForverLeftTime();
                int totalResetNum = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.ForverChallengeNum) + 1;
                byte currResetNum = SingletonObject<AvatarDataManager>.GetInst().ForverData.ResetForver;
                // Shows resets left over the total. When none are left the count is red; for
                // example, a total of 2 with 2 used shows "(0/2)" in red.
                if (totalResetNum - currResetNum > 0)
                {
                    lab_resetForverTime.Text = Common.GetText(1810021) + Common.TimeToString(resetForverLeftTime)+"("+(totalResetNum - currResetNum) + "/"+totalResetNum+")";

                }
                else
                {
                    lab_resetForverTime.Text = Common.GetText(1810021) + Common.TimeToString(resetForverLeftTime) + "([ff2222]" + (totalResetNum - currResetNum) + "[-]/" + totalResetNum + ")";
                }
            }
            else
            {
                lab_resetForverTime.Text = string.Empty;
            }
        }

    }

    /// <summary>
    /// Looks up an element of this panel by name for callers outside the component.
    /// </summary>
    public CElementBase GetElementBase(string elementName)
    {
        return m_panel.GetElementBase(elementName);
    }
}

/// <summary>
/// Fills one reward slot, either an equipment piece or a stackable item, and shows its tooltip
/// while the slot is held down.
/// </summary>
public class ChallengeAward
{
    CUITexture tex_icon = null;
    CUITexture tex_qualityBg = null;
    CLabel lab_num = null;

    CSprite spr_quality=null;
    CSprite spr_question = null;

    CButton btn_award = null;
    ItemData m_itemData=null;

    /// <summary>
    /// Adds one award item to the given list. The press handler drives the tooltip; the optional
    /// click callback may be null.
    /// </summary>
    public ChallengeAward(CDynamicComponent parent, ClickDelegate OnClickEvent = null)
    {
        var panel = parent.AddItem("(Button)component_award", true);
        tex_icon = panel.GetElementBase("(Texture)awardicon", true) as CUITexture;
        lab_num = panel.GetElementBase("(Label)awardnum", true) as CLabel;
        spr_quality = panel.GetElementBase("(Sprite)awardbg", true) as CSprite;
        tex_qualityBg = panel.GetElementBase("(Texture)qualitybg", true) as CUITexture;
        spr_question=panel.GetElementBase("(Sprite)question", true) as CSprite;

        btn_award = panel.GetElementBase("(Button)component_award", true) as CButton;
        btn_award.SetDurationPressDelegate(OnAwardPress);
        btn_award.SetClickDelegate(OnClickEvent,0,false,true);
        btn_award.IntervalTime = 10000;
        btn_award.PressTime = 0.2f;
    }

    /// <summary>
    /// Picks equipment or item by the id's leading digits, found by integer division by 10000000;
    /// for example, 20000123 gives 2, which is then compared with the eGoodsType values.
    /// </summary>
    public void SetItemInfo(int nItemID, int nArg,int BattleType)
    {
        // The FuwenManager TowerItemNum bonus applies only to tower rewards, and only the item
        // branch uses it.
        int nAddPre = 0;
        if(BattleType == 2)
        {
            nAddPre = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.TowerItemNum);
        }
        
        if (nItemID / 10000000 == (int)eGoodsType.Equip)
        {
            EquipContent tData = HolderManager.m_EquipHolder.GetStaticInfo(nItemID);
            if (tData != null)
            {
                UITool.LoadIconTexture(tex_icon, tData.ModelLoader.Icon, eResType.ItemOrEquip, null, true);
                lab_num.Text = string.Empty;
                // For equipment, nArg is the quality, and the table index is quality minus one
                // with a floor of 0, so quality 0 and quality 1 share index 0.
                spr_quality.spriteName = DEFINE.EQUIP_QULITY_ITEM_FROOL[nArg-1 < 0 ? 0 : nArg-1];
                UITool.LoadIconTexture(tex_qualityBg, DEFINE.EQUIP_QULITY_ITEM_ICON[nArg-1 < 0 ? 0 : nArg-1], eResType.Public);

                // m_itemData is reused across calls and is filled only when the equipment config
                // exists; otherwise it keeps its earlier contents, or null.
                if (m_itemData == null)
                {
                    m_itemData = new ItemData();
                }
                m_itemData.ItemID = nItemID;
                m_itemData.Num = 1;
                m_itemData.Quality = (byte)nArg;
            }
            spr_question.SetActive(true);
        }
        else if (nItemID / 10000000 == (int)eGoodsType.Item)
        {
            ItemContent tData = HolderManager.m_ItemHolder.GetStaticInfo(nItemID);
            if (tData != null)
            {
                UITool.LoadIconTexture(tex_icon, tData.m_icon, eResType.ItemOrEquip, null, true);
                int nQybg = tData.Quality - 1;
                spr_quality.spriteName = DEFINE.EQUIP_QULITY_ITEM_FROOL[nQybg<0?0:nQybg];
                UITool.LoadIconTexture(tex_qualityBg, DEFINE.EQUIP_QULITY_ITEM_ICON[nQybg<0?0:nQybg], eResType.Public);
            }
            if (m_itemData == null)
            {
                m_itemData = new ItemData();
            }
            m_itemData.ItemID = nItemID;
            // The bonus is in ten-thousandths and the result is rounded up; for example, nArg 5
            // with a bonus of 1500 gives 5 × 1.15 = 5.75, shown as 6.
            m_itemData.Num = Mathf.CeilToInt(nArg*(1f+nAddPre/10000f)); 
            lab_num.Text = m_itemData.Num.ToString();
            spr_question.SetActive(false);
        }
        
    }

    /// <summary>
    /// Holding the slot opens the item tip with the stored data, and releasing it closes the item
    /// tip and both side tip panels.
    /// </summary>
    void OnAwardPress(CButton button, bool pressed)
    {
        if (pressed == true)
        {
            SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(m_itemData, true);
        }
        else
        {
            SingletonObject<ItemTipMediator>.GetInst().Close();
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close();
            SingletonObject<ItemTipsRightMediator>.GetInst().Close();
        }

    }
}
