/// <summary>怪物数据管理</summary>
public class MonsterHolder:BaseHolder<MonsterContent>
{
    
}
