// Stand-in for the Unity engine's ThreadPriority: the priority of a background load.
namespace UnityEngine
{
    public enum ThreadPriority
    {
        Low = 0,
        Normal = 2,
        High = 4
    }
}
