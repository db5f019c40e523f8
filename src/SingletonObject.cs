/*
 * Creates one shared T with its parameterless constructor on the first GetInst call and returns
 * that same object on every later call.
 */
using UnityEngine;


/*
 * 不需要访问场景组件的单例;
 */ 
public class SingletonObject<T> where T : new()
{
    public static T GetInst()
	{
		if (m_Singleton == null)
		{
			T obj = default(T);
			if (obj != null)
				obj = default(T);
			else
				obj = new T();
			m_Singleton = obj;
		}
		return m_Singleton;
	}
    ////!!!!! 创建顺序 !!!!!~一定要是静态变量在函数上面创建
    private static T m_Singleton = default(T);
}
