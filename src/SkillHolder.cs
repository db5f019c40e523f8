/// <summary>技能数据管理</summary>
public class SkillHolder:BaseHolder<SkillContent>
{
    
}
