// Stand-in for the Unity engine's NavMesh: every point is on the walkable mesh and every path is straight.
namespace UnityEngine
{
    public static class NavMesh
    {
        // Named navigation layers: 0 Default, 1 Not Walkable, 2 Jump; -1 for others.
        public static int GetNavMeshLayerFromName(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "Not Walkable": return 1;
                case "Jump": return 2;
                default: return -1;
            }
        }

        // The nearest point on the mesh is the point itself.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            hit.normal = Vector3.up;
            hit.distance = 0f;
            hit.mask = areaMask;
            hit.hit = true;
            return true;
        }

        // The path is the straight line from source to target.
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }
}
