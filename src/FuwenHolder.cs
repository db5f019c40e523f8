/*
 * Defines a FuwenContent record linking three coloured item IDs to an effect type and argument,
 * and its holder. The item IDs and EffectArg take ints 1 to 4, and EffectType takes byte 0.
 */
using UnityEngine;
using System;

[System.Serializable]
public class FuwenContent : BaseContent
{
	public int RedItemID;//红色道具
	public int GreenItemID;//绿色道具
	public int BlueItemID;//蓝色道具
	public byte EffectType;//作用类型
	public int EffectArg;//作用参数




    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        				RedItemID = element.intList[1];
				GreenItemID = element.intList[2];
				BlueItemID = element.intList[3];
				EffectType = element.byteList[0];
				EffectArg = element.intList[4];

    }
}
public class FuwenHolder : BaseHolder<FuwenContent>
{
}
