/*
 * Clears the in-game guide flags, selects weapon 0 with the left hand and loads the playing scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuideButton : MonoBehaviour
{
    public void startGuide()
    {
        GuidePref.resetGuide();
        WeaponPref.weapons[0].setActive();
        GamePref.setLeftHand(true);
        SceneManager.playingScene();
    }
}
