/*
 * Publishes the last instance of S to run Awake through a static field, and both getters return
 * that field, which is null until some Awake has run.
 */
using UnityEngine;
/*
 * 主要用来访问unityEngine里面组件的单例;
 * 可以挂在scene上预先存在;
 */ 
public class SingletonBehaviour<S>: MonoBehaviour where S : MonoBehaviour 
{
	static S mSingleton;

	/// <summary>
	/// A subclass that overrides Awake must call base.Awake, or GetInst keeps returning null or an
	/// older instance.
	/// </summary>
	public virtual void Awake() 
    {
        mSingleton = this as S;
    }

	public static S GetInst()
	{
		return mSingleton;
	}
	
	public static S GetInstance() 
	{
		return mSingleton;
	}
}
