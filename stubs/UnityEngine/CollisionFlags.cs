// Stand-in for the Unity engine's CollisionFlags: which sides of a CharacterController touched something.
namespace UnityEngine
{
    public enum CollisionFlags
    {
        None = 0,
    }
}
