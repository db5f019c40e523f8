// Stand-in for the Unity engine's Font: a blank font asset.
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
