// Stand-in for the Unity engine's EventType: the kind of an interface event.
namespace UnityEngine
{
    public enum EventType
    {
        KeyDown = 4,
        KeyUp = 5,
    }
}
