// Stand-in for the Unity engine's AnimationState: one legacy animation clip's playback settings.
namespace UnityEngine
{
    public class AnimationState
    {
        public string name { get; set; } = "";
        public float length { get; set; }
    }
}
