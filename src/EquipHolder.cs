/*
 * Defines an equipment record and its holder. Init reads scalars from the int, byte and bool lists
 * and three ID lists from int-lists 0 to 2. ModelLoader later turns ModelLoaderKey into an
 * EquipModelContent through the shared equip-model holder.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class EquipContent : BaseContent
{
	public int Name;
	public int UseLevel;//使用等级
	public int MaxLevel;
	public byte EquipType;//部位
	public List<int> EquipSpecialID;//对应特殊属性表ID
	public List<int> EquipSpecialID2;//次级装备特殊属性
	public int ModelLoaderKey;//对应挂载模型
	public byte AttrType;//成长类型
	public List<int> ExtraSkillList;//附加技能
	public byte DropType;//掉落类型
	public bool IsGrowUp;//是否成长




    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        				Name = element.intList[1];
				UseLevel = element.intList[2];
				MaxLevel = element.intList[3];
				EquipType = element.byteList[0];
				EquipSpecialID = element.intContentList[0].list;
				EquipSpecialID2 = element.intContentList[1].list;
				ModelLoaderKey = element.intList[4];
				AttrType = element.byteList[1];
				ExtraSkillList = element.intContentList[2].list;
				DropType = element.byteList[2];
				IsGrowUp = element.boolList[0];
    }

    /// <summary>
    /// Filled on first access to ModelLoader rather than in Init, so Init must run first or key 0
    /// is looked up. A non-null result is cached; a null result leaves this empty, and the lookup
    /// repeats on the next access.
    /// </summary>
    EquipModelContent m_modelLoader;
    public EquipModelContent ModelLoader
    {
        get
        {
            if (m_modelLoader == null)
            {
                m_modelLoader = HolderManager.m_EquipModelHolder.GetStaticInfo(ModelLoaderKey);
            }
            return m_modelLoader;
        }
    }
}
public class EquipHolder : BaseHolder<EquipContent>
{
}
