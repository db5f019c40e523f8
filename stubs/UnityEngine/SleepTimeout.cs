// Stand-in for the Unity engine's SleepTimeout: the screen sleep settings.
namespace UnityEngine
{
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
