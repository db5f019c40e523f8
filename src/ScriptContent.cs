/*
 * A script record: the script action (eScriptAction) and its arguments.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ScriptContent : BaseContent
{
    public int ScriptType;
    public List<int> Args;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        ScriptType = element.intList[1];
        Args = element.intContentList[0].list;
    }
}
