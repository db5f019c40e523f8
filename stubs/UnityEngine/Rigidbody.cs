// Stand-in for the Unity engine's Rigidbody: keeps its physics settings; no physics runs here.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
    }
}
