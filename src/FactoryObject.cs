/*
 * One pooled copy of a loaded object inside an ObjectFactory: the GameObject, the asset path it
 * was made from (the pool key) and whether someone is using it now.
 */
using UnityEngine;

public class FactoryObject
{
    public GameObject obj;
    public string path;
    public bool bUsing;

    public FactoryObject(string strPath, GameObject o)
    {
        path = strPath;
        obj = o;
        bUsing = true;
    }
}
