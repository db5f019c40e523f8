/*
 * A base AI setting: the range an enemy is noticed within, seconds between decisions, the chance
 * per 10000 to use a ready skill instead of the normal attack, and the range beyond which a
 * summoned ally returns to its summoner.
 */
using System;

[Serializable]
public class BaseAIContent : BaseContent
{
    public float SearchRange;
    public float ThinkTime;
    public int SkillOdds;
    public float FollowRange;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        SearchRange = element.floatList[0];
        ThinkTime = element.floatList[1];
        SkillOdds = element.intList[1];
        FollowRange = element.floatList[2];
    }
}
