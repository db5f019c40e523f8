/*
 * The pool of battle fly-word objects (damage, heal, miss and critical numbers), keyed by word
 * kind. GetMemoryObj always answers: with no idle word of a kind it makes a new one, giving it the
 * mesh renderers FlywordMediator lays the sign, digits and critical marker on. Preload, run every
 * frame outside battle, requests the word textures and fills the pool one word per call.
 */
using UnityEngine;
using GameLibrary;

public class FlywordFactory : ObjectFactory
{
    //预加载的飘字种类
    private static readonly string[] m_preloadKeys = new string[] { "Flyword_damage", "Flyword_heal", "Flyword_miss", "Flyword_crit" };
    //每种预加载的数量
    private const int PRELOAD_NUM = 10;

    public FlywordFactory()
        : base("Flyword")
    {
    }

    public override FactoryObject GetMemoryObj(string key)
    {
        FactoryObject fo = base.GetMemoryObj(key);
        if (fo == null)
        {
            fo = AddMemoryObj(key, CreateFlyword(key));
        }
        return fo;
    }

    /// <summary>
    /// 预加载飘字贴图和对象(每次调用最多新建一个)
    /// </summary>
    public void Preload()
    {
        SingletonObject<FlywordMediator>.GetInst().preload();
        for (int i = 0; i < m_preloadKeys.Length; i++)
        {
            if (GetMemoryCount(m_preloadKeys[i]) < PRELOAD_NUM)
            {
                FactoryObject fo = AddMemoryObj(m_preloadKeys[i], CreateFlyword(m_preloadKeys[i]));
                RemoveMemoryObj(fo);
                return;
            }
        }
    }

    private GameObject CreateFlyword(string key)
    {
        GameObject prefab = Resources.Load("resources/other/flyword/" + key) as GameObject;
        GameObject obj = null;
        if (prefab != null)
        {
            obj = Object.Instantiate(prefab);
        }
        else
        {
            obj = new GameObject();
        }
        obj.name = key;

        // Index 0 holds the sign (or the miss word), 1 and 2 the digits, 3 the critical marker.
        int rendererNum = 3;
        if (key == "Flyword_miss")
        {
            rendererNum = 1;
        }
        else if (key == "Flyword_crit")
        {
            rendererNum = 4;
        }
        int count = obj.GetComponentsInChildren<MeshRenderer>(true).Length;
        for (int i = count; i < rendererNum; i++)
        {
            GameObject word = new GameObject("word" + i);
            word.transform.parent = obj.transform;
            word.transform.localPosition = Vector3.zero;
            word.AddComponent<MeshRenderer>();
        }
        return obj;
    }
}
