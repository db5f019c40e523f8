// Stand-in for the Unity engine's ScriptableObject: a data object outside the scene; CreateInstance calls its Awake and OnEnable.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            Messages.Call(instance, "Awake", null, false);
            Messages.Call(instance, "OnEnable", null, false);
            return instance;
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }
    }
}
