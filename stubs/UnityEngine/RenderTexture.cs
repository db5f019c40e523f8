// Stand-in for the Unity engine's RenderTexture: a blank texture a camera can render into (nothing is drawn).
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int depth { get; set; }

        public void Release()
        {
        }
    }
}
