// Stand-in for the Unity engine's AnimationClip: a blank animation asset.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }
}
