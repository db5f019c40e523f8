/*
 * An action record: the effects one of which is picked at random, the effects always played, and
 * the sounds.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ActionContent : BaseContent
{
    public List<int> RandomEffects;
    public List<int> FixedEffects;
    public List<int> Sounds;

    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        RandomEffects = element.intContentList[0].list;
        FixedEffects = element.intContentList[1].list;
        Sounds = element.intContentList[2].list;
    }
}
