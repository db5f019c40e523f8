/*
 * A tech record: per attribute a list of [kind, value], kind 1 a value and 2 a percent in
 * hundredths.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Turns one parsed table row into a tech record. Init passes the element to the base class, then
/// copies the element's int-content lists 0 through 35, in a fixed order, into the 36 per-attribute
/// fields. Each field keeps the list the row gave for that attribute.
/// </summary>
[Serializable]
public class TechContent : BaseContent
{
    /// <summary>
    /// Each field is filled by Init from the element's int-content list whose index matches this
    /// field's position in the declaration order, starting at 0 here.
    /// </summary>
    public List<int> Livevaluemax;
    public List<int> Jinlivaluemax;
    public List<int> Attackvaluemax;
    public List<int> FinalAttackvaluemax;
    public List<int> Fangyuvalue;
    public List<int> FinalFangyuvalue;
    public List<int> HitRatevalue;
    public List<int> Shanbilvvalue;
    public List<int> Baojilv;
    public List<int> Movespeed;
    public List<int> Shengminghuifu;
    public List<int> Jinlihuifu;
    public List<int> Baojishanghai;
    public List<int> FinalBaojishanghai;
    public List<int> Shanghaijianmian;
    public List<int> Shanghaizengjia;
    public List<int> FinalShanghaizengjia;
    public List<int> Xixue;
    public List<int> Shanghaifantan;
    public List<int> RegainTime;
    public List<int> Strength;
    public List<int> Agility;
    public List<int> Intelligence;
    public List<int> Luck;
    public List<int> AttackSpeed;
    public List<int> GetExp;
    public List<int> GetGold;
    public List<int> MaxShanbi;
    public List<int> MaxBaoji;
    public List<int> MaxShanghaijianmian;
    public List<int> MaxXixue;
    public List<int> MaxCD;
    public List<int> MaxMoveSpeed;
    public List<int> MaxShanghaifantan;
    public List<int> MaxAttackSpeed;
    public List<int> MaxBookNum;

    /// <summary>
    /// The field order is tied to the column order of the row. Swapping two assignments swaps the
    /// two attributes. The element must carry at least 36 int-content lists, or indexing past the
    /// end throws and the record is left half filled.
    /// </summary>
    public override void Init(FileStreamElement element)
    {
        // The base Init runs first, so whatever it reads from the element is set before the
        // attribute lists are copied.
        base.Init(element);
        Livevaluemax = element.intContentList[0].list;
        Jinlivaluemax = element.intContentList[1].list;
        Attackvaluemax = element.intContentList[2].list;
        FinalAttackvaluemax = element.intContentList[3].list;
        Fangyuvalue = element.intContentList[4].list;
        FinalFangyuvalue = element.intContentList[5].list;
        HitRatevalue = element.intContentList[6].list;
        Shanbilvvalue = element.intContentList[7].list;
        Baojilv = element.intContentList[8].list;
        Movespeed = element.intContentList[9].list;
        Shengminghuifu = element.intContentList[10].list;
        Jinlihuifu = element.intContentList[11].list;
        Baojishanghai = element.intContentList[12].list;
        FinalBaojishanghai = element.intContentList[13].list;
        Shanghaijianmian = element.intContentList[14].list;
        Shanghaizengjia = element.intContentList[15].list;
        FinalShanghaizengjia = element.intContentList[16].list;
        Xixue = element.intContentList[17].list;
        Shanghaifantan = element.intContentList[18].list;
        RegainTime = element.intContentList[19].list;
        Strength = element.intContentList[20].list;
        Agility = element.intContentList[21].list;
        Intelligence = element.intContentList[22].list;
        Luck = element.intContentList[23].list;
        AttackSpeed = element.intContentList[24].list;
        GetExp = element.intContentList[25].list;
        GetGold = element.intContentList[26].list;
        // Indices 27 to 35 feed the Max-prefixed fields, which follow the plain attribute fields
        // in the row.
        MaxShanbi = element.intContentList[27].list;
        MaxBaoji = element.intContentList[28].list;
        MaxShanghaijianmian = element.intContentList[29].list;
        MaxXixue = element.intContentList[30].list;
        MaxCD = element.intContentList[31].list;
        MaxMoveSpeed = element.intContentList[32].list;
        MaxShanghaifantan = element.intContentList[33].list;
        MaxAttackSpeed = element.intContentList[34].list;
        MaxBookNum = element.intContentList[35].list;
    }
}
