/*
 * Handles the bet choice for online play: a fixed 1000-coin bet, or an all-in bet of the whole
 * balance that needs at least 5000. Both check coins first, then check that a non-VIP player has
 * at least one key. Only then do they store the bet in OnlineLoadingCommunicate and load the
 * loading scene.
 */
using UnityEngine;
using socketplugin;

public class OnlineSelectBetController : MonoBehaviour
{
    
    public OnlineSelectModeController selectMode;
    public OnlineSelectBetNotEnoughCoinController notEnoughCoinPopup;
    // Use this for initialization
    void Start()
    {
        
    }

    public void singleButton()
    {
        // Coins are checked before keys, so a player short of both sees the coin popup; index 0
        // makes it show the 1000 requirement.
        if (GamePref.getCoin() < 1000)
        {
            notEnoughCoinPopup.show(0);
            return;
        }
        else if (!GamePref.isVipMember.getValue())
        {
            int keyNumber = PlayLifePref.GetFullKey();
            if (keyNumber == 0)
            {
                NotEnoughKeyPopupController.ShowPopup();
                return;
            }
        }
        OnlineLoadingCommunicate.betCoin = 1000;
        goLoading();
    }

    public void allinButton()
    {
        if (GamePref.getCoin() < 5000)
        {
            notEnoughCoinPopup.show(1);
            return;
        }
        else if (!GamePref.isVipMember.getValue())
        {
            int keyNumber = PlayLifePref.GetFullKey();
            if (keyNumber == 0)
            {
                NotEnoughKeyPopupController.ShowPopup();
                return;
            }
        }
        // All-in stakes the entire balance, e.g. 7300 coins bets 7300, not 5000.
        OnlineLoadingCommunicate.betCoin = GamePref.getCoin();
        goLoading();
    }

    void goLoading()
    {
        OnlineSceneManager.loadLoading();
    }

    public void backButton()
    {
        // Back only swaps panels and leaves the stored mode unchanged.
        gameObject.SetActive(false);
        selectMode.gameObject.SetActive(true);
    }

    public void show()
    {
        gameObject.SetActive(true);
    }
}
