/*
 * An extra AI rule: when its condition holds (1 own hp below Arg per 10000, 2 fighting for Arg
 * seconds) the skill is used once.
 */
using System;

[Serializable]
public class ExtraAIContent : BaseContent
{
    public byte Condition;
    public int Arg;
    public int SkillID;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Condition = element.byteList[0];
        Arg = element.intList[1];
        SkillID = element.intList[2];
    }
}
