// Stand-in for the Unity engine's AnimationState: one legacy animation clip's playback settings.
namespace UnityEngine
{
    public class AnimationState
    {
        public string name { get; set; } = "";
        public AnimationClip clip { get; set; }
        public float length { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
    }
}
