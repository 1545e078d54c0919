using System;
using UnityEngine;

[CreateAssetMenu(fileName = "UseWeaponKillEnemyArchievement", menuName = "StickmanArcher/Achievement_UseWeaponKillEnemyArchievement", order = 1)]
public class UseWeaponKillEnemyArchievement : ArchievementInterface
{
    private GameIntegerPreference _weaponID;
    /// <summary>
    /// Today's weapon; kills count only when made with it.
    /// </summary>
    public GameIntegerPreference weaponID
    {
        get
        {
            if (_weaponID == null)
            {
                _weaponID = new GameIntegerPreference(prefKey + "weapon", 1);
            }
            return _weaponID;
        }
    }

    /// <summary>
    /// The text's {0} is the target count and {1} the weapon's name.
    /// </summary>
    public override string description()
    {
        return string.Format(GameLanguage.getText("AchievementUseWeaponKillEnemy"), maximumValue, WeaponPref.weapons[weaponID.getValue()].name);
    }

    /// <summary>
    /// Picks the day's weapon from the date, never the default weapon 0, so every asset of this
    /// kind names the same weapon on the same day.
    /// </summary>
    public override void resetArchievement()
    {
        weaponID.setValue(1 + DateTime.Now.DayOfYear % (WeaponPref.weapons.Length - 1));
    }
}
