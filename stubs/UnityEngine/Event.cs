// Stand-in for the Unity engine's Event: the current interface event (there is never a device event here).
namespace UnityEngine
{
    public class Event
    {
        public EventType type;
        public KeyCode keyCode;

        public static Event current
        {
            get { return null; }
        }

        public bool isKey
        {
            get { return type == EventType.KeyDown || type == EventType.KeyUp; }
        }
    }
}
