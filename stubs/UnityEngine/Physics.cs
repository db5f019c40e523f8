// Stand-in for the Unity engine's Physics: keeps gravity and the ignored layer pairs; raycasts hit nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        private static readonly HashSet<int> s_IgnoredLayerPairs = new HashSet<int>();

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            int key = System.Math.Min(layer1, layer2) * 32 + System.Math.Max(layer1, layer2);
            if (ignore)
            {
                s_IgnoredLayerPairs.Add(key);
            }
            else
            {
                s_IgnoredLayerPairs.Remove(key);
            }
        }

        /// <summary>
        /// Records nothing in this stub, unlike Unity, where the two colliders then stop colliding.
        /// </summary>
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
        }

        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            return false;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }
}
