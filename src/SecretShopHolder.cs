/*
 * Fills a secret shop record from a parsed row and types a holder to it: a byte item kind, an int
 * list of items and one int price.
 */
using System;
using System.Collections.Generic;

/// <summary> 秘密商店的Content </summary>
[Serializable]
public class SecretShopContent : BaseContent
{
    public byte ItemType;
    public List<int> ItemList;
    public int ItemPrice;

    public SecretShopContent()
        : base()
    {
    }
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        ItemType = element.byteList[0];
        ItemList = element.intContentList[0].list;
        ItemPrice = element.intList[1];
    }
}

/// <summary> 秘密商店的Holder </summary>
public class SecretShopHolder : BaseHolder<SecretShopContent>
{
}
