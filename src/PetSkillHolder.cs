/// <summary>宠物技能数据管理</summary>
public class PetSkillHolder : BaseHolder<PetSkillContent>
{
    
}
