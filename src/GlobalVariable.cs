/// <summary>
/// Ad unit ids and the least time between two interstitials, read by ShowAds.
/// </summary>
public static class GlobalVariable
{
    public static string banneradmob = "YOUR_ADMOB_BANNER_ID";
    public static string interadmob = "YOUR_ADMOB_INTERSTITIAL_ID";
    public static string rewardedvideo = "YOUR_ADMOB_REWARDED_VIDEO_ID";
    /// <summary>
    /// Seconds.
    /// </summary>
    public static float timerad = 30f;
}
