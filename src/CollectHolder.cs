/*
 * Defines a collection entry for a monster card, with one attribute-table ID per quality tier and
 * two camera offsets, and its holder.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CollectContent : BaseContent
{
	public byte Race;//所属种族0,1,2,3,4,5,6
	public int MonsterID;//对应怪物id
	public int ItemID;//主兵卡道具ID
	public bool IsBoss;//是否boss
	public int WhiteAttr;//对应白色品质属性表ID
	public int GreenAttr;//对应绿色品质属性表ID
	public int BlueAttr;//对应蓝色品质属性表ID
	public int PurpleAttr;//对应紫色品质属性表ID
	public int GoldAttr;//对应金色品质属性表ID
	public int OrangeAttr;//对应橙色品质属性表ID
    public int RedAttr;
    public UnityEngine.Vector3 CameraPos;//对应种族presame摄像机调整坐标
    public UnityEngine.Vector3 InfoCameraPos;//对应种族info摄像机调整坐标




    /// <summary>
    /// After the base Init, int positions 1 through 9 map in order to MonsterID, ItemID and the
    /// seven quality attributes from WhiteAttr to RedAttr. IsBoss is bool 0, and the two camera
    /// positions take Vector3 entries 0 and 1.
    /// </summary>
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        				Race = element.byteList[0];
				MonsterID = element.intList[1];
				ItemID = element.intList[2];
				IsBoss = element.boolList[0];
				WhiteAttr = element.intList[3];
				GreenAttr = element.intList[4];
				BlueAttr = element.intList[5];
				PurpleAttr = element.intList[6];
				GoldAttr = element.intList[7];
				OrangeAttr = element.intList[8];
                RedAttr = element.intList[9];
				CameraPos = element.vector3List[0];
                InfoCameraPos = element.vector3List[1];

    }
}
public class CollectHolder : BaseHolder<CollectContent>
{
}
