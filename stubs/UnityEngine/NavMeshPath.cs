// Stand-in for the Unity engine's NavMeshPath: whether a computed path (a straight line here) is complete.
namespace UnityEngine
{
    public sealed class NavMeshPath
    {
        public NavMeshPath()
        {
            status = NavMeshPathStatus.PathInvalid;
        }

        public NavMeshPathStatus status { get; internal set; }
    }
}
