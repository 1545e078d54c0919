/*
 * Persistent flags recording which tutorials are finished, each a GameBooleanPreference with its
 * own key defaulting to false. resetGuide clears the three in-game flags and leaves isStartGuided
 * untouched.
 */
using UnityEngine;

public static class GuidePref
{
    public static GameBooleanPreference isStartGuided = new GameBooleanPreference("StartGuideKey", false);

    public static GameBooleanPreference isAimingGuided = new GameBooleanPreference("AimGuideKey", false);
    public static GameBooleanPreference isBoomGuided = new GameBooleanPreference("BoomGuideKey", false);
    public static GameBooleanPreference isItemGuided = new GameBooleanPreference("AimItemKey", false);

    public static void resetGuide()
    {
        isAimingGuided.setValue(false);
        isBoomGuided.setValue(false);
        isItemGuided.setValue(false);
    }
}
