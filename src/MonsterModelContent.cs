/*
 * A monster model record: model path, controller path and animation move speeds.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MonsterModelContent : BaseContent
{
    public string Path;
    public string AniPath;
    public List<float> AniMoveSpeed;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Path = element.stringList[0];
        AniPath = element.stringList[1];
        AniMoveSpeed = element.floatContentList[0].list;
    }
}
