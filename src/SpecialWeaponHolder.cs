/*
 * Turns one loaded record into a special weapon entry: a model ID, a name ID, one ID for each
 * quality tier from white to red, a bind offset and two lists of float offsets.
 * SpecialWeaponHolder keeps these entries through BaseHolder.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SpecialWeaponContent : BaseContent
{
    public int ModelID;
    public int NameID;
    public int WhiteID;
    public int GreenID;
    public int BlueID;
    public int PurpleID;
    public int GoldID;
    public int OrangeID; 
    public int RedID;
    public Vector3 bindOffset;
    public List<BaseFloatContent> weaponPosOffset;
    public List<BaseFloatContent> weaponRotateOffset;
    public override void Init(FileStreamElement element)
    {
        // Fields are read from fixed positions after base.Init, so the record's column order must
        // match these indexes. Index 0 of intList is not read here.
        base.Init(element);
        ModelID = element.intList[1];
        NameID = element.intList[2];
        WhiteID = element.intList[3];
        GreenID = element.intList[4];
        BlueID = element.intList[5];
        PurpleID = element.intList[6];
        GoldID = element.intList[7];
        OrangeID = element.intList[8];
        RedID = element.intList[9];
        bindOffset = element.vector3List[0];
        weaponPosOffset = element.floatContentListList[0].list;
        weaponRotateOffset = element.floatContentListList[1].list;
        
    }
}
    
public class SpecialWeaponHolder : BaseHolder<SpecialWeaponContent>
{
}
