/*
 * An item record: name and description text ids, quality, sort, level, the use script and its
 * argument, icon, flags and price.
 */
using System;

[Serializable]
public class ItemContent : BaseContent
{
    public int Name;
    public int DescribeID;
    public byte Quality;
    public byte Sort;
    public int Level;
    public int ScriptID;
    public string ScriptArg;
    public int ExtraArg;
    public string m_icon;
    public byte CanPressUse;
    public byte CanSave;
    public int MaxPileNum;
    public int BasePrice;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Name = element.intList[1];
        DescribeID = element.intList[2];
        Quality = element.byteList[0];
        Sort = element.byteList[1];
        Level = element.intList[3];
        ScriptID = element.intList[4];
        ScriptArg = element.stringList[0];
        ExtraArg = element.intList[5];
        m_icon = element.stringList[1];
        CanPressUse = element.byteList[2];
        CanSave = element.byteList[3];
        MaxPileNum = element.intList[6];
        BasePrice = element.intList[7];
    }
}
