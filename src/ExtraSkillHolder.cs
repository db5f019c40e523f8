/*
 * Defines a record for triggered extra skills, and its holder. After the base Init, ints 1 to 4
 * fill Name, TriggerOdds, BuilInCD and CurrentDesc, and TriggerType is byte 0. The two effect
 * lists are int-lists 0 and 1, and CurrentDescArg is string-list 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class ExtraSkillContent : BaseContent
{
	public int Name;
	public byte TriggerType;//触发条件
	public int TriggerOdds;//触发几率
	public List<int> TriggerEffect;//触发技能效果
	public List<int> CrystalAndEnchantEffect;//水晶镶嵌技能特效ID,附魔技能特效ID
	public int BuilInCD;//使用CD
	public int CurrentDesc;//当前晶石描述
	public List<string> CurrentDescArg;//描述负值




    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        				Name = element.intList[1];
				TriggerType = element.byteList[0];
				TriggerOdds = element.intList[2];
				TriggerEffect = element.intContentList[0].list;
				CrystalAndEnchantEffect = element.intContentList[1].list;
				BuilInCD = element.intList[3];
				CurrentDesc = element.intList[4];
				CurrentDescArg = element.stringContentList[0].list;

    }
}
public class ExtraSkillHolder : BaseHolder<ExtraSkillContent>
{
}
