// Stand-in for the Unity engine's RuntimeAnimatorController: a blank animator controller asset.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }
}
