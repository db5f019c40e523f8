/*
 * Runs the scripts that items and skills name (ScriptHolder): a script's action (eScriptAction)
 * heals HP or MP (flat, or per 10000 of the maximum), puts a buff on its target, makes NPCs attack
 * the caster (taunt) or leaves a timed clone (Ghost) of the hero beside it. The target is the NPC
 * the script is aimed at, or its caster when it is aimed at nobody (item scripts, birth scripts).
 */
using System.Collections.Generic;
using UnityEngine;

public static class ScriptManager
{
    /// <summary>
    /// 请求执行脚本
    /// </summary>
    /// <param name="scriptID">ScriptHolder key</param>
    /// <param name="caster">who runs it</param>
    /// <param name="target">who it is aimed at; null = the caster</param>
    /// <param name="skillLevel">level of the skill that runs it (0 = none)</param>
    /// <param name="skillUpID">skill-up that runs it (0 = none)</param>
    /// <param name="damage">damage of the hit that runs it (0 = none)</param>
    /// <param name="owner">whose side it works for (the caster, or a summoner)</param>
    public static bool RequestScript(uint scriptID, CBaseNpc caster, CBaseNpc target, int skillLevel, uint skillUpID, float damage, CBaseNpc owner)
    {
        ScriptContent content = HolderManager.m_ScriptHolder.GetStaticInfo(scriptID);
        if (content == null)
        {
            Debug.Log("ScriptManager: no script " + scriptID);
            return false;
        }
        CBaseNpc npc = target != null ? target : caster;
        if (npc == null || npc.IsDead())
        {
            return false;
        }
        List<int> args = content.Args;
        switch ((eScriptAction)content.ScriptType)
        {
            case eScriptAction.NPC_AddHP_Value:     // Args [value]
            case eScriptAction.NPC_AddHP_Percent:   // Args [per10000 of max HP]
                {
                    if (args == null || args.Count < 1)
                    {
                        return false;
                    }
                    long value = args[0];
                    if ((eScriptAction)content.ScriptType == eScriptAction.NPC_AddHP_Percent)
                    {
                        value = npc.GetMaxHp() * args[0] / 10000;
                    }
                    npc.AddHp(value, true, owner != null ? owner : caster, false);
                    return true;
                }
            case eScriptAction.NPC_AddMP_Value:     // Args [value]
            case eScriptAction.NPC_AddMP_Percent:   // Args [per10000 of max MP]
                {
                    if (args == null || args.Count < 1)
                    {
                        return false;
                    }
                    long value = args[0];
                    if ((eScriptAction)content.ScriptType == eScriptAction.NPC_AddMP_Percent)
                    {
                        value = (long)npc.GetMaxMp() * args[0] / 10000;
                    }
                    npc.AddMp((int)value);
                    return true;
                }
            case eScriptAction.NPC_AddBuff:         // Args [buffID]
                {
                    if (args == null || args.Count < 1 || args[0] == 0)
                    {
                        return false;
                    }
                    npc.AddBuff((uint)args[0], owner != null ? owner : caster);
                    return true;
                }
            case eScriptAction.NPC_BeTaunt:         // Args [range]: aimed at nobody, every living enemy of the caster in range
                {
                    if (target != null)
                    {
                        return Taunt(target, caster);
                    }
                    if (args == null || args.Count < 1 || caster.CurrBattleScene == null)
                    {
                        return false;
                    }
                    bool bTaunted = false;
                    foreach (CBaseNpc enemy in caster.CurrBattleScene.GetNpcList())
                    {
                        if (enemy.NpcGroup != caster.NpcGroup && !enemy.IsDead() && Common.Get2DVecter3Length(enemy.GetPosition(), caster.GetPosition()) <= args[0])
                        {
                            bTaunted |= Taunt(enemy, caster);
                        }
                    }
                    return bTaunted;
                }
            case eScriptAction.CreateGhost:         // Args [per10000 of the hero's attack, defence and max HP, seconds]
                {
                    Avatar avatar = npc as Avatar;
                    if (avatar == null || avatar.CurrBattleScene == null || args == null || args.Count < 2)
                    {
                        return false;
                    }
                    BattleScene scene = avatar.CurrBattleScene;
                    AvatarData data = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
                    uint index = scene.CreateNpcIndex();
                    Ghost ghost = new Ghost();
                    scene.AddNpc(index, ghost);
                    ghost.InitPlayer(scene, index, avatar, args[0] / 10000f, args[1], (uint)data.PlayerID, (ushort)data.Level, eNpcSort.Normal, avatar.GetPosition(), Quaternion.identity, avatar.NpcGroup, (int)eGameLayer.HeroMonster);
                    return true;
                }
        }
        Debug.Log("ScriptManager: script " + scriptID + " has unknown type " + content.ScriptType);
        return false;
    }

    /// <summary>
    /// The NPC leaves what it does and goes for the taunter (CBeTauntState).
    /// </summary>
    private static bool Taunt(CBaseNpc npc, CBaseNpc taunter)
    {
        CBeTauntState state = npc.GetStateMgr().GetState(eActionState.BeTauntState) as CBeTauntState;
        state.Taunter = taunter;
        npc.CurrTarget = taunter;
        npc.TargetList.Clear();
        return npc.EnterState(eActionState.BeTauntState, true);
    }
}
