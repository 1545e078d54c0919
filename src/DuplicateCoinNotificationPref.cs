/// <summary>
/// Which coin pack the duplicate-coin offer shows: a pack pays double on its first purchase.
/// </summary>
public static class DuplicateCoinNotificationPref
{
    /// <summary>
    /// The first coin pack never bought, or -1 once every pack has been bought. Reading it loads
    /// the coin pack list.
    /// </summary>
    public static int getDuplicatePackage()
    {
        GlobalCoinFunction.ShopCoinItem[] items = ShopCoinPref.coinsInformation.items;
        for (int i = 0; i < items.Length; i++)
        {
            if (!ShopCoinFirstBuyController.isIDHadBought(i))
            {
                return i;
            }
        }
        return -1;
    }
}
