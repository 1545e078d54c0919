/// <summary>
/// Hands the server's rewarded-rank message on to the online top achievements.
/// </summary>
public static class OnlineTopAchievementPref
{
    static bool initialized = false;

    /// <summary>
    /// Subscribes once per session; each message counts one for the achievement of that rank.
    /// </summary>
    public static void UpdateOnlineTopAchievement()
    {
        if (initialized)
            return;
        initialized = true;
        OnlineCommunicateLoginController.i.onDoneRewarded.Add(new OCAction<byte>()
        {
            obj = ArchievementList.instance,
            action = (byte rank) => ArchievementList.instance.setOnlineTopAchievement(rank)
        });
    }
}
