/*
 * Knows which ObjectFactory pools each kind of object (eObjectType). Init, run once by ClientMain
 * (or by the first GetFactory), sets up the pools; CObject asks GetFactory for the pool of its
 * ObjectType.
 */
using System.Collections.Generic;
using GameLibrary;

public static class BaseFactory
{
    private static Dictionary<eObjectType, ObjectFactory> m_factoryDict = new Dictionary<eObjectType, ObjectFactory>();

    public static void Init()
    {
        m_factoryDict.Clear();
        m_factoryDict[eObjectType.Monster] = SingletonObject<NpcFactory>.GetInst();
        m_factoryDict[eObjectType.Partner] = SingletonObject<PartnerFactory>.GetInst();
        m_factoryDict[eObjectType.Weapon] = SingletonObject<WeaponFactory>.GetInst();
        m_factoryDict[eObjectType.UIScene] = SingletonObject<UiSceneFactory>.GetInst();
        m_factoryDict[eObjectType.Particle] = new ObjectFactory("Particle");
    }

    /// <summary>
    /// 取对象类型对应的工厂；没有登记的类型得到一个以类型命名的新工厂
    /// </summary>
    public static ObjectFactory GetFactory(eObjectType type)
    {
        if (m_factoryDict.Count == 0)
        {
            Init();
        }
        ObjectFactory factory = null;
        if (!m_factoryDict.TryGetValue(type, out factory))
        {
            factory = new ObjectFactory(type.ToString());
            m_factoryDict.Add(type, factory);
        }
        return factory;
    }
}
