/// <summary>
/// Keeps whether a banner takes the top of the screen, as reported through
/// GlobalFunction.returnBannerVisibility, so popups can leave room for it.
/// </summary>
public static class BannerAdsVisibility
{
    public static bool isVisible = false;

    public static void Init()
    {
        GlobalFunction.returnBannerVisibility = (visible) =>
        {
            isVisible = visible;
        };
    }
}
