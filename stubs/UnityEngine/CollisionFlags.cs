// Stand-in for the Unity engine's CollisionFlags: which sides of a CharacterController touched something.
namespace UnityEngine
{
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }
}
