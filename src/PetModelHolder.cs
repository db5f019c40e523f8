/// <summary>宠物模型数据管理</summary>
public class PetModelHolder : BaseHolder<PetModelContent>
{
    
}
