/*
 * One parsed table row: the cell values sorted into one list per value type, in column order
 * within each type. Common.LoadLocalCSV fills it; a list stays null while the row has no cell of
 * that type. The row's key is the first entry of intList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class FileStreamElement
{
    public List<int> intList;
    public List<string> stringList;
    public List<byte> byteList;
    public List<float> floatList;
    public List<bool> boolList;
    public List<BaseIntContent> intContentList;
    public List<BaseStringContent> stringContentList;
    public List<BaseFloatContent> floatContentList;
    public List<BaseByteContent> byteContentList;
    public List<BaseStringListList> stringContentListList;
    public List<BaseIntListList> intContentListList;
    public List<BaseFloatListList> floatContentListList;
    public List<Vector2> vector2List;
    public List<Vector3> vector3List;
    public List<Color> colorList;
}
