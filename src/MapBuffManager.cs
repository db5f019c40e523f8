/*
 * Fills a map-effect record from a parsed row and types a holder to it. Ints, bytes and the one
 * int list each have their own slot counter, so the byte reads run 0 to 4 even though the list
 * read sits between them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary> 地图效果对应的表 </summary>
[Serializable]
public class MapBuffContent : BaseContent
{
    public int Odds;            //概率
    public int AddWeights;      //增加判断用的权值
    public int NeedWeights;     //达到判断用权值
    public int ObjType;         //作用对象
    public byte BuffOrDebuff;   //增益或减益
    public byte AttrType;       //属性类型
    public byte AdditionType;
    public List<int> AttrArgs;   //属性参数
    public byte MinQuality;     //最小品质
    public byte Group;

    public MapBuffContent()
        : base()
    {
    }

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Odds = element.intList[1];
        AddWeights = element.intList[2];
        NeedWeights = element.intList[3];
        ObjType = element.intList[4];
        // Byte slot numbering starts again at 0, apart from the int slots above.
        BuffOrDebuff = element.byteList[0];
        AttrType = element.byteList[1];
        AdditionType = element.byteList[2];
        AttrArgs = element.intContentList[0].list;
        MinQuality = element.byteList[3];
        Group = element.byteList[4];
    }
}

/// <summary> 地图效果对应的表 </summary>
public class MapBuffHolder : BaseHolder<MapBuffContent>
{
}
