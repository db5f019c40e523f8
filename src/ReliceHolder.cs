/*
 * Fills a relic record from a parsed row and types a holder to it. Three unlock steps each have a
 * tech id and a cost item, read as int slots 1 to 6 in first, second, third order; completion
 * data, effects, model path and three placement vectors follow.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary> 遗迹的Content </summary>
[Serializable]
public class ReliceContent : BaseContent
{
    public int nFirstTechID;            // 第一层解锁
    public int nFirstCostItem;          // 消耗道具
    public int nSecondTechID;           // 第二层解锁
    public int nSecondCostItem;         // 消耗道具
    public int nThirdTechID;            // 第三层解锁
    public int nThirdCostItem;          // 最后一层道具
    public byte byFullType;             // 达到方式
    public int nFullArg;                // 达成参数
    public int nFullDescribeID;         // 达成描述
    public List<String> FullDescribeArgs; //达成参数
    public List<int> nUnActiveEffect;       // 未激活效果
    public List<int> nActiveEffect;         // 激活效果
    public string path;                 // 模型路径
    public Vector3 OrigionPos;          // 出生位置
    public Vector3 FinalPos;            // 最终位置
    public Vector3 Rotation;            // 生成旋转
    public int nName;                   // 名字

    public ReliceContent()
        : base()
    {
    }

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        nFirstTechID = element.intList[1];
        nFirstCostItem = element.intList[2];
        nSecondTechID = element.intList[3];
        nSecondCostItem = element.intList[4];
        nThirdTechID = element.intList[5];
        nThirdCostItem = element.intList[6];
        byFullType = element.byteList[0];
        nFullArg = element.intList[7];
        nFullDescribeID = element.intList[8];
        FullDescribeArgs = element.stringContentList[0].list;
        // Unactive and active effects are int-list slots 0 and 1, kept as separate lists.
        nUnActiveEffect = element.intContentList[0].list;
        nActiveEffect = element.intContentList[1].list;
        path = element.stringList[0];
        // Positions and rotation come from Vector3-list slots 0 to 2, so each arrives as a whole
        // Vector3.
        OrigionPos = element.vector3List[0];
        FinalPos = element.vector3List[1];
        Rotation = element.vector3List[2];
        // nName takes int slot 9, after nFullArg and nFullDescribeID at slots 7 and 8.
        nName = element.intList[9];
    }

}

/// <summary> 遗迹的Holder </summary>
public class ReliceHolder : BaseHolder<ReliceContent>
{
}
