/*
 * A script record: the script type (1 add HP, 2 add MP, 3 add a buff) and its arguments.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ScriptContent : BaseContent
{
    public byte ScriptType;
    public List<int> Args;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        ScriptType = element.byteList[0];
        Args = element.intContentList[0].list;
    }
}
