/*
 * Defines an achievement record filled from one packed table row, and its holder. After the base
 * Init, ints come from positions 1 to 4 and UnLockCondition from byte 0.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AchieveContent : BaseContent
{
	public int Name;
	public int Describe;
	public byte UnLockCondition;//解锁类型
	public int UnLockArg;
	public int Award;




    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        				Name = element.intList[1];
				Describe = element.intList[2];
				UnLockCondition = element.byteList[0];
				UnLockArg = element.intList[3];
				Award = element.intList[4];

    }
}
public class AchieveHolder : BaseHolder<AchieveContent>
{
}
