/*
 * A particle effect record: effect path, bone it binds to, x/z scale, effect time and delay.
 */
using UnityEngine;
using System;

[Serializable]
public class ParticleContent : BaseContent
{
    public string Path;
    public string BindPoint;
    public Vector2 Scale;
    public float OriginTime;
    public float DelayTime;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Path = element.stringList[0];
        BindPoint = element.stringList[1];
        Scale = element.vector2List[0];
        OriginTime = element.floatList[0];
        DelayTime = element.floatList[1];
    }
}
