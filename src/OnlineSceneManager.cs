/*
 * Loads the online scenes by name, each after a call to the project's SceneManager.freeMemory.
 */
using UnityEngine.SceneManagement;

public static class OnlineSceneManager
{
    public static void loadSelectMode()
    {
        SceneManager.freeMemory();
        // The full namespace is needed because SceneManager here refers to the project's own
        // class, not Unity's.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Select Play Mode");
    }
    public static void loadLoading()
    {
        SceneManager.freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
    }
    public static void loadCountdown()
    {
        SceneManager.freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Countdown");
    }
    public static void loadSurvival()
    {
        SceneManager.freeMemory();
        UnityEngine.SceneManagement.SceneManager.LoadScene("Survival");
    }
}
