// Stand-in for the Unity engine's AndroidJavaClass: a Java class on Android (nothing to reach here).
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(className)
        {
        }
    }
}
