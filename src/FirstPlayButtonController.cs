/*
 * Daily first-play reward button. Start destroys it if today's reward was already given; otherwise
 * it labels the button with the coin amount. Reward adds 200 coins, refreshes every coin display
 * and marks today as rewarded.
 */
using UnityEngine;
using UnityEngine.UI;
public class FirstPlayButtonController : MonoBehaviour
{
    public Text CoinText;
	// Use this for initialization
	void Start () {
		if (FirstPlayPref.isTodayRewarded()) {
            Destroy(gameObject);
        }
        else
        {
            CoinText.text = "+" + rewardCoin;
        }
	}

    public static int rewardCoin = 200;

    public static void Reward ()
    {
        GamePref.addCoin(FirstPlayButtonController.rewardCoin);
        CoinController.UpdateUIAll(0f, 0.6f);

        FirstPlayPref.setTodayRewarded();
    }
}
