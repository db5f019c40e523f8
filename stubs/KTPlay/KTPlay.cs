// Stand-in for the KTPlay community SDK entry point. The SDK is not set up here (no app key, no device), so it reports itself disabled, shows nothing and never dispatches a reward.
public static class KTPlay
{
    public delegate void DispatchRewardsDelegate(KTPlayReward reward);

    private static DispatchRewardsDelegate s_DispatchRewards;

    /// <summary>
    /// Whether the SDK was started and may be used: an SDK that was never started answers false.
    /// </summary>
    public static bool IsEnabled()
    {
        return false;
    }

    /// <summary>
    /// Keeps the handler the SDK would call with rewards a player redeemed; without the service no
    /// reward ever arrives.
    /// </summary>
    public static void SetDidDispatchRewardsDelegate(DispatchRewardsDelegate handler)
    {
        s_DispatchRewards = handler;
    }

    /// <summary>
    /// Would open the community window; there is no service to show.
    /// </summary>
    public static void Show()
    {
        UnityEngine.Debug.Log("KTPlay.Show: community SDK not available");
    }
}
