// Stand-in for the Unity engine's Space: world or local coordinates for moves and turns.
namespace UnityEngine
{
    public enum Space
    {
        Self = 1
    }
}
