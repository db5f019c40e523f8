/*
 * Defines a special-attribute entry with a type byte, an argument list and a description ID, and
 * its holder; Init reads byte 0, int-list 0 and int 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class EquipSpecialContent : BaseContent
{
	public byte SpecialType;
	public List<int> SpecialArgs;
    public int Desc;




    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        				SpecialType = element.byteList[0];
				SpecialArgs = element.intContentList[0].list;
				Desc = element.intList[1];

    }
}
public class EquipSpecialHolder : BaseHolder<EquipSpecialContent>
{
}
