// Stand-in for the Unity engine's RaycastHit: what a raycast hit (never filled here: raycasts hit nothing).
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Collider collider { get; set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }
}
