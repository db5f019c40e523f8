/*
 * Argument of the UseSkill command: the skill to use, the targets it is aimed at, whether it may
 * cut the NPC's current skill action short (bForce), and an explicit main target.
 */
using System.Collections.Generic;

public class UseSkillCommandArg
{
    public uint skillID;
    public List<CBaseNpc> targetList;
    public bool bForce;
    public CBaseNpc pTarget;

    public UseSkillCommandArg(uint uiSkillID, List<CBaseNpc> targets = null, bool bForceUse = false, CBaseNpc target = null)
    {
        skillID = uiSkillID;
        targetList = targets;
        bForce = bForceUse;
        pTarget = target;
    }
}
