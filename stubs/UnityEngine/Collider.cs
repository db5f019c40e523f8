// Stand-in for the Unity engine's Collider: keeps its settings; nothing collides here. Its bounds are a
// box at the transform's position (sized by the shape of the subclasses).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }
}
