using UnityEngine;

/// <summary> 技能效果的Holder </summary>
public class SkillEffectHolder : BaseHolder<SkillEffectContent>
{ 
}
