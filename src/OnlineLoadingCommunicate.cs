/*
 * Runs matchmaking. On Start it becomes the single persistent loader, builds the player's profile
 * from saved stats, and calls FOnFindCompetitor.findCompetitor with success and error callbacks.
 * On a pairing it stores the opponent and takes the bet, capped at the balance. Non-VIP players
 * also lose one play life. It then loads the countdown scene for mode 1, or survival otherwise.
 * Static fields carry mode, bet and pairing into the match. rewardCoin and refundCoin pay out at
 * most once per search.
 */
using static FOnFindCompetitor;
using System;
using UnityEngine;

public class OnlineLoadingCommunicate : MonoBehaviour
{
    public static byte mode;
    public static long betCoin;
    public static PairedInformation pairedInformation;
    public static FindCompetitorInformation playerInfo;

    private System.Action _cancelFind = () => { };

    public static OnlineLoadingCommunicate i;

    private static bool rewarded = false;

    void Start()
    {
        // A newer loader cancels and removes the older one's search, so only one search runs.
        if (i != null)
        {
            i.cancelFind();
            Destroy(i.gameObject);
        }
        i = this;
        DontDestroyOnLoad(gameObject);

        // Cleared per search so the coming match can pay out once.
        rewarded = false;

        int winAll = FOnUserPref.CountdownScore.getWin() + FOnUserPref.SurvivalScore.getWin();
        // Example: 3 wins and 1 loss give a winrate of 75.
        int loseAll = FOnUserPref.CountdownScore.getLose() + FOnUserPref.SurvivalScore.getLose();

        // A player with no wins or losses sends 0, as at login.
        playerInfo = new FindCompetitorInformation
        {
            coins = betCoin,
            matchType = mode,
            winrate = (winAll + loseAll) == 0 ? 0 : Mathf.RoundToInt(100 * winAll / (float)(winAll + loseAll)),
            winstreak = FOnUserPref.getMultiWin(),

            weaponid = WeaponPref.GetNextUseWeapon(),
            hatid = ShopArmorList.GetNextUseArmor()
        };

        // Starts empty; findCompetitor may replace it through ref. Both callbacks call it first,
        // and it is added to _cancelFind, so cancelling also releases.
        System.Action release = () => { };

        Action<PairedInformation> tryCompleteMethod =
        (PairedInformation info) =>
        {
            release();
            pairedInformation = info;

            // Example: a bet of 500 with 300 coins takes 300, and later payouts use the 300
            // actually staked.
            betCoin = UniversalFunc.Min(betCoin, GamePref.getCoin());

            GamePref.addCoin(-betCoin);

            if (!GamePref.isVipMember.getValue())
            {
                PlayLifePref.AddFullKey(-1);
                PlayLifeViewController.UpdateUIAll(0, 0.6f);
            }

            if (mode == 1)
            {
                OnlineSceneManager.loadCountdown();
            }
            else
            {
                OnlineSceneManager.loadSurvival();
            }
            CoinController.UpdateUIAll(0, 0.6f);
            Destroy(gameObject);
        };
        Action tryErrorMethod =
            () =>
            {
                release();
                OnlineSceneManager.loadSelectMode();
            };

        FOnFindCompetitor.findCompetitor(playerInfo, tryCompleteMethod, tryErrorMethod, ref _cancelFind, ref release);
        _cancelFind += release;
    }

    public static float loadSceneDelayStandardTime = 0.2f;

    /// <summary>
    /// Pays double the bet minus 5%: a bet of 100 returns 190.
    /// </summary>
    public static void rewardCoin()
    {
        if (rewarded) return;
        rewarded = true;
        GamePref.addCoin(taxedCoin(betCoin * 2));
        CoinController.UpdateUIAll(0, 0.6f);
    }

    public static long taxedCoin(long betCoin)
    {
        // Rounds down; for example, 95 × 0.95 = 90.25 gives 90.
        return UniversalFunc.FloorToLong(betCoin * 0.95f);
    }

    public static void refundCoin()
    {
        if (rewarded) return;
        rewarded = true;
        // Returns the bet minus 5%: 100 gives 95.
        GamePref.addCoin(taxedCoin(betCoin));
        CoinController.UpdateUIAll(0, 0.6f);
    }

    public void cancelFind()
    {
        // Nulling the delegate makes this run only once; the loader is removed 10 s later.
        if (_cancelFind != null)
        {
            _cancelFind();
            _cancelFind = null;
            Destroy(gameObject, 10);
        }
    }
}
