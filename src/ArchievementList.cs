/*
 * Holds the table of achievement assets and routes game events to them by type number. Each
 * entry's script is loaded from Resources and initialised on first access, which also runs its
 * daily reset. Most add methods pass a count and a fixed type to addAchievementCount. That method
 * advances every entry of the type and reports whether any of them has just reached its maximum.
 * The online-rank entries are found by name and rank instead, and hasUnClaimedAchievement scans
 * the whole table for a reached goal that can still be claimed.
 */
using System;
using UnityEngine;
using System.Linq;

public class ArchievementList
{
    /// <summary>
    /// One shared list is created on the first read of instance; the public constructor still
    /// allows separate lists, each with its own entry objects.
    /// </summary>
    private static ArchievementList _instance;

    public ArchievementList()
    {
    }

    public static ArchievementList instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ArchievementList();
            }
            return _instance;
        }
    }

    [Serializable]
    public class ArchievementInfo
    {
        public string scriptName;
        /// <summary>
        /// Entries with the same type receive the same event, so several tiers can share one
        /// number.
        /// </summary>
        public int type;
        private ArchievementInterface _script;
        public ArchievementInterface script
        {
            get
            {
                if (_script == null)
                {
                    // Loading and init happen once per entry object, so its daily reset check runs
                    // at first access and not again while the entry holds the script.
                    _script = Resources.Load<ArchievementInterface>(scriptName);
                    _script.init();
                }
                return _script;
            }
        }
    }

    /// <summary>
    /// Types 0 to 5, 12 and 13 each hold several tiers. Types 7 to 11 hold one online-rank entry
    /// each and are reached through setOnlineTopAchievement, not through a type.
    /// </summary>
    public ArchievementInfo[] archievements =
    {
        new ArchievementInfo{scriptName = "KillEnemyArchievement50", type = 0},
        new ArchievementInfo{scriptName = "KillEnemyArchievement150", type = 0},
        new ArchievementInfo{scriptName = "KillEnemyArchievement500", type = 0},
        new ArchievementInfo{scriptName = "HeadshotArchievement30", type = 1},
        new ArchievementInfo{scriptName = "HeadshotArchievement150", type = 1},
        new ArchievementInfo{scriptName = "HeadshotArchievement500", type = 1},
        new ArchievementInfo{scriptName = "HighScoreArchievement2", type = 2},
        new ArchievementInfo{scriptName = "HighScoreArchievement10", type = 2},
        new ArchievementInfo{scriptName = "UseItemArchievement10", type = 3},
        new ArchievementInfo{scriptName = "UseItemArchievement30", type = 3},
        new ArchievementInfo{scriptName = "UseItemArchievement50", type = 3},
        new ArchievementInfo{scriptName = "UseItemArchievement100", type = 3},
        new ArchievementInfo{scriptName = "PlayTwoPlayerModeArchievement5", type = 4},
        new ArchievementInfo{scriptName = "PlayTwoPlayerModeArchievement20", type = 4},
        new ArchievementInfo{scriptName = "PlayTwoPlayerModeArchievement50", type = 4},
        new ArchievementInfo{scriptName = "UseWeaponKillEnemyArchievement30", type = 5},
        new ArchievementInfo{scriptName = "UseWeaponKillEnemyArchievement100", type = 5},
        new ArchievementInfo{scriptName = "BuyCoinsAchievement", type = 6},
        new ArchievementInfo{scriptName = "OnlineTopAchievement1", type = 7},
        new ArchievementInfo{scriptName = "OnlineTopAchievement2", type = 8},
        new ArchievementInfo{scriptName = "OnlineTopAchievement3", type = 9},
        new ArchievementInfo{scriptName = "OnlineTopAchievement4", type = 10},
        new ArchievementInfo{scriptName = "OnlineTopAchievement5", type = 11},
        new ArchievementInfo{scriptName = "PlayMultiplayerModeAchievement1", type = 12},
        new ArchievementInfo{scriptName = "PlayMultiplayerModeAchievement2", type = 12},
        new ArchievementInfo{scriptName = "PlayMultiplayerModeAchievement3", type = 12},
        new ArchievementInfo{scriptName = "WinMultiplayerModeAchievement1", type = 13},
        new ArchievementInfo{scriptName = "WinMultiplayerModeAchievement2", type = 13},
        new ArchievementInfo{scriptName = "WinMultiplayerModeAchievement3", type = 13},
        new ArchievementInfo{scriptName = "WinCountdownAchievement1", type = 14},
        new ArchievementInfo{scriptName = "WinSurvivalAchievement1", type = 15},
        new ArchievementInfo{scriptName = "OnlinePlayAllinAchievement1", type = 16},
    };

    public bool hasUnClaimedAchievement()
    {
        foreach (ArchievementInfo achievement in archievements)
        {
            // A reached goal counts when the achievement is repeatable or not yet claimed today;
            // for example, a daily entry at 50 of 50 that was claimed today is skipped.
            if (!achievement.script.rewardOnceADay || !achievement.script.isPickedRewardToday())
            {
                if (achievement.script.pref.getValue() >= achievement.script.maximumValue)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool addKillEnemyArchievement(int add)
    {
        return addAchievementCount(add, 0);
    }
    public bool addHeadshotArchievement(int add)
    {
        return addAchievementCount(add, 1);
    }
    public bool addHighScoreArchievement(int add)
    {
        return addAchievementCount(add, 2);
    }
    public bool addUseItemArchievement(int add)
    {
        return addAchievementCount(add, 3);
    }
    public bool addPlayTwoPlayerModeArchievement(int add)
    {
        return addAchievementCount(add, 4);
    }
    public bool addWeaponKillEnemyAchievement(int add)
    {
        return addAchievementCount(add, 5);
    }

    public int AchievementWeaponKillEnemy()
    {
        // Reads the weapon id from the first type-5 entry, whose script is cast to
        // UseWeaponKillEnemyArchievement and dereferenced directly.
        return (archievements.Where(achievement => achievement.type == 5).FirstOrDefault().script as UseWeaponKillEnemyArchievement).weaponID.getValue();
    }

    public bool addBuyCoinsAchievement(int add)
    {
        bool result = addAchievementCount(add, 6);
        // The achievement button is refreshed after counting so it can show a goal this purchase
        // reached.
        AchievementButtonController.UpdateButton();
        return result;
    }

    public void setOnlineTopAchievement(int rank)
    {
        // Filtering loads and casts the script of each candidate entry with OnlineTopAchievement
        // in its name; the first one whose rank matches gets one count, and a rank no entry holds
        // changes nothing.
        ArchievementInfo onlineTopInfo = archievements.Where(ach => ach.scriptName.Contains("OnlineTopAchievement") && ((OnlineTopAchievement)ach.script).rank == rank).FirstOrDefault();
        OnlineTopAchievement onlineTopAchievement = onlineTopInfo != null ? onlineTopInfo.script as OnlineTopAchievement : null;

        if (onlineTopAchievement != null)
        {
            onlineTopAchievement.addCount(1);
            AchievementButtonController.UpdateButton();
        }
    }

    public bool addPlayMultiplayerModeAchievement(int add)
    {
        return addAchievementCount(add, 12);
    }

    public bool addWinMultiplayerModeAchievement(int add)
    {
        return addAchievementCount(add, 13);
    }

    public bool addWinCountdownAchievement(int add)
    {
        return addAchievementCount(add, 14);
    }

    public bool addWinSurvivalAchievement(int add)
    {
        return addAchievementCount(add, 15);
    }

    public bool addOnlinePlayAllinAchievement(int add)
    {
        return addAchievementCount(add, 16);
    }

    private bool addAchievementCount(int add, int type)
    {
        // Every tier of the type advances, not only the first unfinished one.
        var achievementsOfType = archievements.Where(achievement => achievement.type == type).ToArray();
        bool result = false;

        foreach (var achievement in achievementsOfType)
        {
            // Progress before the add, so a goal crossed by this call can be told apart from one
            // reached earlier. With maximum 50, a value of 48 plus 5 gives 53 and returns true,
            // and a later add starting from 53 returns false.
            float prevValue = achievement.script.pref.getValue();
            achievement.script.addCount(add);

            // A goal already claimed today is not reported as new, even if it was just crossed.
            if (!achievement.script.isPickedRewardToday() &&
                achievement.script.pref.getValue() >= achievement.script.maximumValue &&
                prevValue < achievement.script.maximumValue)
            {
                result = true;
            }
        }

        return result;
    }
}
