/*
 * A popup offering up to three rewarded videos per day in a fixed order: 200 coins, then 20
 * diamonds, then 500 coins. ShowNotification opens the page that matches the stored watch count.
 * Each successful video pays its reward, records the next count and moves to the following page;
 * the third video closes the popup instead. isAvailable resets the count when the stored day
 * differs from today, and reports whether fewer than three have been watched.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeVideoBenefitController : MonoBehaviour
{ 
    /// <summary>
    /// The key alone stores the last date the count was reset, and the key with "Count" appended
    /// stores how many videos were watched that day.
    /// </summary>
    private static string FreeVideoBenefitKey = "FVBenefit";

    public Text[] Coin1Text;
    public Text[] Diamond2Text;
    public Text[] Coin3Text;
    public Transform Content1;
    public Transform Content2;
    public Transform Content3;
    public Popup Popup;

    private int bonusCoin1 = 200;
    private int bonusDiamond2 = 20;
    private int bonusCoin3 = 500;

    // Use this for initialization
    void Start()
    {
        foreach (var text in Coin1Text)
        {
            text.text = "+" + bonusCoin1.ToString();
        }
        foreach (var text in Diamond2Text)
        {
          text.text = "+" + bonusDiamond2.ToString();
        }
        foreach (var text in Coin3Text)
        {
            text.text = "+" + bonusCoin3.ToString();
        }
    }

    /// <summary>
    /// Index 0 shows the first page and 1 the second; every other value, including 2, negatives and
    /// anything larger, shows the third.
    /// </summary>
    public void SetView(int index)
    {
        if (index == 0)
        {
            Content1.gameObject.SetActive(true);
            Content2.gameObject.SetActive(false);
            Content3.gameObject.SetActive(false);
        }
        else if (index == 1)
        {
            Content1.gameObject.SetActive(false);
            Content2.gameObject.SetActive(true);
            Content3.gameObject.SetActive(false);
        }
        else
        {
            Content1.gameObject.SetActive(false);
            Content2.gameObject.SetActive(false);
            Content3.gameObject.SetActive(true);
        }
    }

    public void Button1Clicked()
    {
        GlobalFunction.itemVideoRewardAds(delegate {
            //wait until show video
        },
       delegate (bool success) {
           if (success)
           {
               GamePref.addCoin(bonusCoin1);
               CoinController.UpdateUIAll(0, 0.6f);

               SetView(1);
               // The count is set to a fixed value matching the button, not incremented, so this
               // button always leaves it at 1.
               SetVideoBenefitCount(1);
           }
        });
    }

    public void Button2Clicked()
    {
        GlobalFunction.itemVideoRewardAds(delegate {
            //wait until show video
        },
        delegate (bool success) {
            if (success)
            {
                GamePref.addDiamond(bonusDiamond2);
                DiamondController.UpdateUIAll(0, 0.6f);

                SetView(2);
                SetVideoBenefitCount(2);
            }
        });
    }

    public void Button3Clicked()
    {
        GlobalFunction.itemVideoRewardAds(delegate {
            //wait until show video
        },
     delegate (bool success) {
         if (success)
         {
             GamePref.addCoin(bonusCoin3);
             CoinController.UpdateUIAll(0, 0.6f);

             Popup.hide();
             SetVideoBenefitCount(3);
         }
     });
    }

    /// <summary>
    /// Hiding the popup disables and then destroys it, so ShowNotification always creates a fresh
    /// instance.
    /// </summary>
    void OnDisable()
    {
        Destroy(gameObject);
    }


    public static bool isAvailable()
    {
        // The date is formatted to day precision. Any stored string that differs, including the
        // empty default on first run, resets the count to 0 and saves today's date.
        string currentDate = System.DateTime.Now.ToString("dd/MM/yyyy");
        string retrievedDate = PlayerPrefs.GetString(FreeVideoBenefitKey, string.Empty);

        if (!retrievedDate.Equals(currentDate))
        {
            //Reset Video Watch Count
            SetVideoBenefitCount(0);

            //Save new Date
            PlayerPrefs.SetString(FreeVideoBenefitKey, currentDate);
            PlayerPrefs.Save();
        }

        // Counts 0, 1 and 2 leave a video available; once the third is recorded (count 3), nothing
        // more is offered until the date changes.
        if (GetFreeVideoBenefitCount() > 2)
        {
            //video is limited to 3 times
            return false;
        }

        return true;
    }

    public static int GetFreeVideoBenefitCount()
    {
        return PlayerPrefs.GetInt(FreeVideoBenefitKey+"Count", 0);
    }

    public static void SetVideoBenefitCount(int Count)
    {
        PlayerPrefs.SetInt(FreeVideoBenefitKey+"Count", Count);
        PlayerPrefs.Save();
    }

    public static FreeVideoBenefitController ShowNotification()
    {
        var Count = GetFreeVideoBenefitCount();

        var screenView = UniGOFunc.InstantiatePopupAdsSize<FreeVideoBenefitController>("Free Video Benefit");
        // The stored count maps straight to a page: 0 opens the coin offer, 1 the diamond offer,
        // and 2 the 500-coin offer.
        screenView.SetView(Count);
        return screenView;
    }
}
