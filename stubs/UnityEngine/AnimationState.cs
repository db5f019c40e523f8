// Stand-in for the Unity engine's AnimationState: the playback state of one legacy animation clip.
namespace UnityEngine
{
    public class AnimationState
    {
        public float length { get; set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public string name { get; set; } = "";
    }
}
