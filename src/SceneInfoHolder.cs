/*
 * Fills a scene info record with a path string and two int ids from a parsed row, and types a
 * holder to it.
 */
using System;

/// <summary> 场景信息的Content </summary>
[Serializable]
public class SceneInfoContent : BaseContent
{
    public String Path;             //场景路径
    public int MusicTypeID;         //背景音乐ID
    public int CameraID;            //摄像机名字ID
    public SceneInfoContent()
        : base()
    {
    }

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        // Path is string slot 0, the only string read.
        Path = element.stringList[0];
        MusicTypeID = element.intList[1];
        CameraID = element.intList[2];
    }
}

public class SceneInfoHolder : BaseHolder<SceneInfoContent>
{

}
