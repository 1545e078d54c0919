/*
 * Static helpers that switch scenes by name. Most first call freeMemory, which unloads unused
 * assets, forces a garbage collection and resets Time.timeScale to 1, lifting any pause. Some also
 * set static fields on the next scene's controllers before loading, which works because statics
 * survive a scene load. The class hides Unity's own SceneManager, so calls into it use the full
 * name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class SceneManager  {

    public static void playingScene()
    {
        freeMemory();
        // The saved handedness decides which layout of the playing scene loads.
        if (GamePref.isLeftHand())
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("PlayingScene");
        }
        else
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("PlayingSceneRight");
        }
    }

    public static void trialScene(int weaponID,int armorID)
    {
        TrialSceneController.weaponID = weaponID;
        TrialSceneController.armorID = armorID;
        freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("WeaponTrial");
    }
    
    public static void startMenu()
    {
        freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("StartScene");
    }

    public static void SelectCharacter(bool SinglePlayer)
    {
        freeMemory();
        // Resets the two-player turn to 0, so selection always starts with the left player.
        SelectCharacterController.SinglePlayer = SinglePlayer;
        SelectCharacterController.TwoPlayerSelectState = 0;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Select Character");
    }

    public static void twoPlayer()
    {
        freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("TwoPlayer");
    }

    public static void onlinePlay()
    {
        freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("OnlinePlay");
    }

    public static void resetCurrentScene()
    {
        // Reloads by build index without calling freeMemory, so this method leaves Time.timeScale
        // unchanged.
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex,LoadSceneMode.Single);
    }

    public static void spin()
    {
        freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Spin Reward");
    }

    public static void freeMemory()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        Time.timeScale = 1f;
    }
}
