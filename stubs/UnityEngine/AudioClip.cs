// Stand-in for the Unity engine's AudioClip: a blank sound asset.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }
}
