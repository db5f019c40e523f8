/*
 * An interface text record: the text in each language.
 */
using System;

/// <summary>
/// Fills the seven language fields, in column order, from the row's first seven string cells, once
/// the base class has read its part of the row.
/// </summary>
[Serializable]
public class GUITextContent : BaseContent
{
    public string SimpleChinese;
    public string English;
    public string TraditionalChinese;
    public string YinDu;
    public string YueNan;
    public string TaiGuo;
    public string HanGuo;

    /// <summary>
    /// Indexes 0 to 6 are read without a check, so a row with fewer than seven string cells, or
    /// with none (stringList null), makes Init throw.
    /// </summary>
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        SimpleChinese = element.stringList[0];
        English = element.stringList[1];
        TraditionalChinese = element.stringList[2];
        YinDu = element.stringList[3];
        YueNan = element.stringList[4];
        TaiGuo = element.stringList[5];
        HanGuo = element.stringList[6];
    }
}
