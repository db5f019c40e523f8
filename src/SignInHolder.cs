/*
 * Fills a sign-in record with a byte kind and an int-list first award from a parsed row, and types
 * a holder to it.
 */
using System;
using System.Collections.Generic;

/// <summary> 签到的Content </summary>
[Serializable]
public class SignInContent : BaseContent
{
    public byte SignType;
    public List<int> FirstAward;

    public SignInContent()
        : base()
    {
    }

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        SignType = element.byteList[0];
        FirstAward = element.intContentList[0].list;
    }

}

/// <summary> 签到的Holder </summary>
public class SignInHolder : BaseHolder<SignInContent>
{
}
