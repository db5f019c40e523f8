/*
 * Runs the scripts that items and skills name (ScriptHolder): a script heals HP or MP, flat or
 * per 10000 of the maximum, or puts a buff on its target. The target is the NPC the script is
 * aimed at, or its caster when it is aimed at nobody (item scripts, birth scripts).
 */
using System.Collections.Generic;
using UnityEngine;

public static class ScriptManager
{
    // ScriptContent.ScriptType
    private const byte SCRIPT_ADD_HP = 1;     // Args [value, per10000 flag]
    private const byte SCRIPT_ADD_MP = 2;     // Args [value, per10000 flag]
    private const byte SCRIPT_ADD_BUFF = 3;   // Args [buffID]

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
        switch (content.ScriptType)
        {
            case SCRIPT_ADD_HP:
                {
                    if (args == null || args.Count < 1)
                    {
                        return false;
                    }
                    long value = args[0];
                    if (args.Count >= 2 && args[1] == 1)
                    {
                        value = npc.GetMaxHp() * args[0] / 10000;
                    }
                    npc.AddHp(value, true, owner != null ? owner : caster, false);
                    return true;
                }
            case SCRIPT_ADD_MP:
                {
                    if (args == null || args.Count < 1)
                    {
                        return false;
                    }
                    long value = args[0];
                    if (args.Count >= 2 && args[1] == 1)
                    {
                        value = (long)npc.GetMaxMp() * args[0] / 10000;
                    }
                    npc.AddMp((int)value);
                    return true;
                }
            case SCRIPT_ADD_BUFF:
                {
                    if (args == null || args.Count < 1 || args[0] == 0)
                    {
                        return false;
                    }
                    npc.AddBuff((uint)args[0], owner != null ? owner : caster);
                    return true;
                }
        }
        Debug.Log("ScriptManager: script " + scriptID + " has unknown type " + content.ScriptType);
        return false;
    }
}
