/*
 * Keeps a "bought once" flag for each coin pack in PlayerPrefs. It shows the first-purchase badge
 * on every pack row that has not been bought yet.
 */
using UnityEngine;

public class ShopCoinFirstBuyController : MonoBehaviour
{
    void Awake()
    {
        UpdateView();
    }

    private static string shopcoinFirstBuyKey = "firstbuy";

    public void UpdateView()
    {
        // The child index under Content is the pack id, so the rows must stay in the same order as
        // the pack items.
        var content = transform.Find("Panels/ShopCoinPanel/ScrollPanel/Content");
        for (int i = 0; i < content.childCount; i++)
        {
            var child = content.GetChild(i);
            var buyFirstTimeTransform = child.Find("Preview/Buyfirsttime");

            if(isIDHadBought(i))
            {
                buyFirstTimeTransform.gameObject.SetActive(false);
            } 
            else
            {
                buyFirstTimeTransform.gameObject.SetActive(true);
            } 
        }
    }
    
    public static void setIDHadBought(int id)
    {
        // The key is "firstbuy" followed by the pack index, for example "firstbuy2". Save writes
        // it out at once.
        PlayerPrefs.SetInt(shopcoinFirstBuyKey + id, 1);
        PlayerPrefs.Save();
    }
    public static bool isIDHadBought(int id)
    {
        // A key that has never been set reads as 0, so a pack counts as unbought until
        // setIDHadBought runs.
        return PlayerPrefs.GetInt(shopcoinFirstBuyKey + id,0) == 1;
    }
    
}
