// Stand-in for the Unity engine's Rigidbody: keeps its physics settings; no physics runs here.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;
    }
}
