/*
 * A home-area NPC record: name, model and controller paths, placement, click distance, and what a
 * click starts (story range, KTPlay, a menu, an egg reward and action).
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class HomeNPCContent : BaseContent
{
    public int Name;
    public string ResPath;
    public string AnimatorPath;
    public Vector3 Position;
    public Vector3 Direction;
    public float Size;
    public float height;
    public float EventDistance;
    public List<int> StroyIDs;
    public byte SnowJoke;
    public List<int> Jokes;
    public byte ShowKTPlay;
    public string UiName;
    public byte ClickEvent;
    public List<int> EventArg;
    public string EventAction;

    /// <summary>
    /// Each field is read from a fixed position in the element's list of its type, so these reads
    /// must follow the table's column order; moving one shifts values into the wrong fields.
    /// intList index 0 is not read here.
    /// </summary>
    public override void Init(FileStreamElement element)
    {
        base.Init(element);
        Name = element.intList[1];
        ResPath = element.stringList[0];
        AnimatorPath = element.stringList[1];
        Position = element.vector3List[0];
        Direction = element.vector3List[1];
        Size = element.floatList[0];
        height = element.floatList[1];
        EventDistance = element.floatList[2];
        // The three int lists are the same List objects the element holds, not copies, so changing
        // one changes the element's data too.
        StroyIDs = element.intContentList[0].list;
        SnowJoke = element.byteList[0];
        Jokes = element.intContentList[1].list;
        ShowKTPlay = element.byteList[1];
        UiName = element.stringList[2];
        ClickEvent = element.byteList[2];
        EventArg = element.intContentList[2].list;
        EventAction = element.stringList[3];
    }
}
