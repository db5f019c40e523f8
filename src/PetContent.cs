/*
 * Fills a pet record from a row and lazily fetches its model record by ModelLoaderKey.
 */
using System;

/// <summary>宠物表格内容</summary>
[Serializable]
public class PetContent : BaseContent
{
    public int PetName;
    public int ModelLoaderKey;

    public PetContent()
        : base()
    {
    }

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        PetName = element.intList[1];
        ModelLoaderKey = element.intList[2];
    }


	/// <summary> 加载通用模型数据 </summary>
	private PetModelContent m_modelLoader = null;
	public PetModelContent ModelLoader
	{
		get
		{
			// A null lookup result is not cached, so each later access looks it up again; a found
			// record stays cached even if ModelLoaderKey changes later.
			if (m_modelLoader == null)
			{
				m_modelLoader = HolderManager.m_PetModelHolder.GetStaticInfo(ModelLoaderKey);
			}
			return m_modelLoader;
		}
	}
}



/// <summary>宠物数据管理</summary>
public class PetHolder : BaseHolder<PetContent>
{
    
}
