// Stand-in for the Unity engine's SkinnedMeshRenderer: a renderer for a skinned model (draws nothing).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
    }
}
