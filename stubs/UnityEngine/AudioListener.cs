// Stand-in for the Unity engine's AudioListener: the ears of the scene (no audio is played here).
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
    }
}
