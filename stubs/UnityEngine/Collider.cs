// Stand-in for the Unity engine's Collider: keeps its settings; nothing collides here.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }
}
