// Stand-in for the Unity engine's CharacterController: a capsule collider for characters that keeps its shape.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; } = Vector3.zero;
    }
}
