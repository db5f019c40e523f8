/// <summary>怪物模型数据管理</summary>
public class MonsterModelHolder:BaseHolder<MonsterModelContent>
{
    
}
