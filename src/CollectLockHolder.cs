/*
 * Defines a per-race unlock record holding a race byte and two image names, and its holder; Init
 * reads byte 0 and strings 0 and 1 after the base.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CollectLockContent : BaseContent
{
	public byte Race;//解锁种族0D勺1F卡2F帽3大炮4骨头5火焰6千年蛋
	public string PhypleSign;//种族勋章
	public string Racebg;//种族底图




    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        				Race = element.byteList[0];
				PhypleSign = element.stringList[0];
				Racebg = element.stringList[1];

    }
}
public class CollectLockHolder : BaseHolder<CollectLockContent>
{
}
