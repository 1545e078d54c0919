using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the time up from resetTime until stopCount, showing it in text as mm:ss.
/// </summary>
public class CountupController : MonoBehaviour
{
    public Text text;
    public float currentTime = 0;

    private bool counting = false;

    /// <summary>
    /// Starts counting from passedTime seconds.
    /// </summary>
    public void resetTime(float passedTime)
    {
        currentTime = passedTime;
        counting = true;
        text.text = CountdownController.secondsToString(currentTime);
    }

    public void stopCount()
    {
        counting = false;
    }

    void Update()
    {
        if (!counting)
        {
            return;
        }
        currentTime += Time.deltaTime;
        text.text = CountdownController.secondsToString(currentTime);
    }
}
