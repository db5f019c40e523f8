// Stand-in for the Unity engine's Texture2D: a blank 2D image with a size (no pixels are kept).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }
    }
}
