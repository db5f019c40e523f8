/*
 * A skill record: icon, cooldown, judge arguments [judge type, range, angle], follow-up skills,
 * the first skill of its chain, and its action: length, hit time, damage share and animator
 * state.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SkillContent : BaseContent
{
    public string Icon;
    public float CD;
    public List<float> JudgeArgs;
    public List<int> NextSkill;
    public int FirstSkillID;
    public float ActionTime;
    public float HitTime;
    public float DamageRate;
    public string ActionName;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Icon = element.stringList[0];
        CD = element.floatList[0];
        JudgeArgs = element.floatContentList[0].list;
        NextSkill = element.intContentList[0].list;
        FirstSkillID = element.intList[1];
        ActionTime = element.floatList[1];
        HitTime = element.floatList[2];
        DamageRate = element.floatList[3];
        ActionName = element.stringList[1];
    }
}
