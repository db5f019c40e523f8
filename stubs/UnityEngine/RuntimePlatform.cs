// Stand-in for the Unity engine's RuntimePlatform: the platforms the game branches on (engine numbering).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsPlayer = 2,
        OSXWebPlayer = 3,
        WindowsWebPlayer = 5,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }
}
