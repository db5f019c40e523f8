/*
 * Defines a tutorial step record and its holder. Init reads NextID, EffectID and Tip from ints 1
 * to 3 and GuideType from byte 0. GudeiArg and EffectElement come from strings 0 and 1, and
 * Effectoffset from Vector3 entry 0.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GuideContent : BaseContent
{
	public int NextID;//下一步ID
	public byte GuideType;//指引类型
	public string GudeiArg;//指引参数
    public string EffectElement;
    public int EffectID;//表现特效ID
	public UnityEngine.Vector3 Effectoffset;
	public int Tip;




    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        				NextID = element.intList[1];
				GuideType = element.byteList[0];
				GudeiArg = element.stringList[0];
				EffectElement = element.stringList[1];
				EffectID = element.intList[2];
				Effectoffset = element.vector3List[0];
				Tip = element.intList[3];

    }
}
public class GuideHolder : BaseHolder<GuideContent>
{
}
