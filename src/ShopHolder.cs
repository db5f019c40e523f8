/*
 * Fills a shop record from a parsed row and types a holder to it. PriceType and Price are two int
 * lists read from int-list slots 0 and 1, and the granted items are a list of BaseIntContent
 * entries, while ExtraItem takes int-list slot 2.
 */
using System;
using System.Collections.Generic;

/// <summary> 商店的Content </summary>
[Serializable]
public class ShopContent : BaseContent
{
    public int Name;
    public List<int> PriceType;
    public List<int> Price;
    public byte ShopType;
    public List<BaseIntContent> GetItem;
    public List<int> ExtraItem;     // 限购额外的物品
    public string Icon;
    public int Describe;
    public string LianxiangPayarg;

    /// <summary> 三星参数 </summary>
    public string SamsangPayarg;

    public ShopContent()
        : base()
    {
    }
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Name = element.intList[1];
        PriceType = element.intContentList[0].list;
        Price = element.intContentList[1].list;
        ShopType = element.byteList[0];
        GetItem = element.intContentListList[0].list;
        ExtraItem = element.intContentList[2].list;
        Icon = element.stringList[0];
        Describe = element.intList[2];
        // The two pay argument strings take string slots 1 and 2, after Icon at slot 0.
        LianxiangPayarg = element.stringList[1];
        SamsangPayarg = element.stringList[2];
    }
}

/// <summary> 商店的Holder </summary>
public class ShopHolder : BaseHolder<ShopContent>
{
}
