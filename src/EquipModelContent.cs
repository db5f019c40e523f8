/*
 * An equipment model record: icon name and model paths.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class EquipModelContent : BaseContent
{
    public string Icon;
    public List<string> ModelPath;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Icon = element.stringList[0];
        ModelPath = element.stringContentList[0].list;
    }
}
