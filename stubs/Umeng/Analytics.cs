// Stand-in for the Umeng analytics SDK's Analytics: starting the analytics session. Analytics are a service that is not rebuilt, so nothing is recorded or sent.
namespace Umeng
{
    public class Analytics
    {
        /// <summary>
        /// Would start the session with the app key and channel; only logged here.
        /// </summary>
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            UnityEngine.Debug.Log("Umeng analytics not available; channel " + channelId);
        }
    }
}
