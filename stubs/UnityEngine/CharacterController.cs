// Stand-in for the Unity engine's CharacterController: a capsule collider for characters that keeps its
// shape. Move is plain: there is no ground or wall to slide along here, so it moves nothing.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; } = Vector3.zero;

        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), new Vector3(radius * 2f, height, radius * 2f)); }
        }

        public CollisionFlags Move(Vector3 motion)
        {
            return CollisionFlags.None;
        }
    }
}
