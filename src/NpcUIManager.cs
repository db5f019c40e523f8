/*
 * Opens the screens of the home NPCs. HomeNPCHolder's UiName names the NPC's screen by its
 * mediator class (ShopMediator, SecretShopMediator, SkillShopMediator, DepotMediator,
 * EquipStrengthMediator, FuwenShopMediator, ChallengeMediator, TransformMediator,
 * MercenaryShopMediator, LotteryMediator); OpenNpcUI closes the home screen and opens it, and
 * each of those screens goes back to the home screen when it closes. An NPC whose UiName names
 * no screen says its line instead (its first TalkHolder row, a default dialogue over the home
 * screen that a tap closes). SetDestPosition walks the player to an NPC, as a tap on its name tag
 * asks.
 */
using System.Collections.Generic;
using UnityEngine;

public class NpcUIManager : SingletonObject<NpcUIManager>
{
    /// <summary>
    /// 当前显示的是NPC的默认对话(点击关闭)
    /// </summary>
    public bool bShowDefaultDialog = false;

    /// <summary>
    /// 打开NPC界面
    /// </summary>
    public void OpenNpcUI(uint npcID)
    {
        HomeNPCContent content = HolderManager.m_HomeNPCHolder.GetStaticInfo(npcID);
        if (content == null || string.IsNullOrEmpty(content.UiName) || content.UiName.Equals("0"))
        {
            return;
        }

        BaseMediator mediator = GetNpcMediator(content.UiName);
        if (mediator == null)
        {
            ShowDefaultDialog(npcID);
            return;
        }

        SingletonObject<HomeMainMediator>.GetInst().Close();
        // Open is virtual: the companion shop shows its paywall gift instead until it is bought.
        mediator.Open();
    }

    /// <summary>
    /// 走向NPC
    /// </summary>
    public void SetDestPosition(uint npcID)
    {
        CPlayer player = SingletonObject<CPlayer>.GetInst();
        // The NPC's object carries its id as its name (HomeNpcAvatar).
        GameObject npcObj = GameObject.Find(npcID.ToString());
        if (npcObj != null)
        {
            player.ClickNpc(npcObj, null);
            return;
        }
        CHomeBaseNpc npc = SingletonObject<CHomeNpc>.GetInst().GetNpcTrans(npcID);
        if (npc != null)
        {
            player.SetDestPosition(Common.NavSamplePosition(npc.npcposition));
        }
    }

    private BaseMediator GetNpcMediator(string uiName)
    {
        switch (uiName)
        {
            case "ShopMediator":
                return SingletonObject<ShopMediator>.GetInst();
            case "SecretShopMediator":
                return SingletonObject<SecretShopMediator>.GetInst();
            case "SkillShopMediator":
                return SingletonObject<SkillShopMediator>.GetInst();
            case "DepotMediator":
                return SingletonObject<DepotMediator>.GetInst();
            case "EquipStrengthMediator":
                return SingletonObject<EquipStrengthMediator>.GetInst();
            case "FuwenShopMediator":
                return SingletonObject<FuwenShopMediator>.GetInst();
            case "ChallengeMediator":
                return SingletonObject<ChallengeMediator>.GetInst();
            case "TransformMediator":
                return SingletonObject<TransformMediator>.GetInst();
            case "MercenaryShopMediator":
                return SingletonObject<MercenaryShopMediator>.GetInst();
            case "LotteryMediator":
                return SingletonObject<LotteryMediator>.GetInst();
        }
        Debug.Log("NpcUIManager: no screen named " + uiName);
        return null;
    }

    private void ShowDefaultDialog(uint npcID)
    {
        TalkContent talk = null;
        List<int> keys = new List<int>(HolderManager.m_TalkHolder.GetDict().Keys);
        keys.Sort();
        for (int i = 0; i < keys.Count; i++)
        {
            TalkContent content = HolderManager.m_TalkHolder.GetStaticInfo(keys[i]);
            if (content != null && content.NpcID == (int)npcID)
            {
                talk = content;
                break;
            }
        }
        if (talk == null)
        {
            return;
        }
        bShowDefaultDialog = true;
        // Shown over the home screen without a portrait (speaker 0, no name side), so closing it
        // with a tap leaves the home screen as it was.
        SingletonObject<TaskMediator>.GetInst().Open(delegate
        {
            SingletonObject<TaskMediator>.GetInst().InitPanel(0, Common.GetText(talk.TalkText), string.Empty, eDialogType.Normal, eNpcNameType.None);
        });
    }
}
