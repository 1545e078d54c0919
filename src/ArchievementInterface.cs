/*
 * Base class for achievement assets. Each subclass is a ScriptableObject whose progress,
 * claimed-reward count and two date stamps are stored in game preferences. init has to run first,
 * and ArchievementList calls it when it loads the asset. For achievements limited to one reward a
 * day, init restores progress to defaultValue and calls the subclass reset once each new day.
 * addCount raises progress, and setPicked pays the reward and stamps today's date, which
 * isPickedRewardToday checks.
 */
using UnityEngine;
using System;

public abstract class ArchievementInterface : ScriptableObject
{
    public int maximumValue;
    public int defaultValue;
    public int bonusCoins;
    [NonSerialized]
    public int completedOrder;
    public string prefKey;
    public string bonusCoinPrefKey = string.Empty;
    /// <summary>
    /// A negative value means no chest; otherwise it is an index into ShopChestList.chests.
    /// </summary>
    public int chestID = -1;
    public bool rewardOnceADay = true;
    /// <summary>
    /// Each backing preference is built on the first read of its property, keyed by prefKey plus a
    /// suffix; prefKey "k" gives "kvalue", "kcount", "ktime" and "kcheck".
    /// </summary>
    private GameIntegerPreference _pref;

    public void init()
    {
        UpdateTodayAchievement();
    }

    public GameIntegerPreference pref
    {
        get
        {
            if (_pref == null)
            {
                _pref = new GameIntegerPreference(prefKey + "value", defaultValue);
            }
            return _pref;
        }
    }

    private GameIntegerPreference _rewardedCount;
    public GameIntegerPreference rewardedCount
    {
        get
        {
            if (_rewardedCount == null)
            {
                _rewardedCount = new GameIntegerPreference(prefKey + "count", 0);
            }
            return _rewardedCount;
        }
    }

    private GameStringPreference _pickedRewardTime;
    public GameStringPreference pickedRewardTime
    {
        get
        {
            if (_pickedRewardTime == null)
            {
                _pickedRewardTime = new GameStringPreference(prefKey + "time", null);
            }
            return _pickedRewardTime;
        }
    }

    private GameStringPreference _resetRewardToday;
    public GameStringPreference resetRewardToday
    {
        get
        {
            if (_resetRewardToday == null)
            {
                _resetRewardToday = new GameStringPreference(prefKey + "check", null);
            }
            return _resetRewardToday;
        }
    }

    public void addCount(int add)
    {
        // Not capped at maximumValue, and a negative add lowers the stored progress.
        pref.setValue(pref.getValue() + add);
    }

    public int getBonusCoin()
    {
        // A non-empty key whose entry exists in PlayerPrefs overrides bonusCoins; otherwise the
        // asset value is paid.
        if (!string.IsNullOrEmpty(bonusCoinPrefKey))
        {
            if (PlayerPrefs.HasKey(bonusCoinPrefKey))
                return PlayerPrefs.GetInt(bonusCoinPrefKey, bonusCoins);
        }
        return bonusCoins;
    }

    public abstract string description();

    public void setPicked()
    {
        // A daily achievement already claimed today returns before anything is paid, so repeated
        // calls pay once a day.
        if (rewardOnceADay && isPickedRewardToday())
        {
            return;
        }

        // The text form of today's date is what isPickedRewardToday and UpdateTodayAchievement
        // compare against, so all three must format it the same way.
        string todayDate = DateTime.Now.ToString("dd/MM/yyyy");
        pickedRewardTime.setValue(todayDate);
        GamePref.addCoin(getBonusCoin());
        if (chestID >= 0)
        {
            ShopChestList.Chest selectedChest = ShopChestList.chests[chestID];
            selectedChest.addNumber(1);
            selectedChest.Open();
        }
        // Refreshes each coin display in the scene so the added coins show.
        foreach (CoinController coin in GameObject.FindObjectsOfType<CoinController>())
        {
            coin.updateUI(0f, 0.6f);
        }
        rewardedCount.setValue(rewardedCount.getValue() + 1);
        // A repeatable achievement restarts at the preference's default (defaultValue) after each
        // claim; a daily one keeps its progress until the next day's reset.
        if (!rewardOnceADay)
        {
            pref.setValue(pref.defaultValue);
        }
    }

    public bool isPickedRewardToday()
    {
        string todayDate = DateTime.Now.ToString("dd/MM/yyyy");
        return pickedRewardTime.getValue().Equals(todayDate);
    }

    private void UpdateTodayAchievement()
    {
        // Only daily achievements reset by date; repeatable ones reset in setPicked.
        if (!rewardOnceADay)
        {
            return;
        }
        string todayDate = DateTime.Now.ToString("dd/MM/yyyy");
        // The stored check date differs from today on first run or on a new day, and storing today
        // first limits the reset to once per day.
        if (!resetRewardToday.getValue().Equals(todayDate))
        {
            resetRewardToday.setValue(todayDate);
            pref.setValue(defaultValue);
            resetArchievement();
        }
    }

    public abstract void resetArchievement();
}
