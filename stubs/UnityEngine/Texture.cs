// Stand-in for the Unity engine's Texture: a blank image that keeps its settings.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
}
