/*
 * Shows a score in a child Text named "Value". The label's text is itself the running total:
 * addScore parses it, adds, and writes the sum back. HideScore disables the label after every
 * write.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreBarController : MonoBehaviour,ScoreBarInterface{

    private Text text;

    public bool HideScore;

    private void Awake()
    {
        text = transform.Find("Value").GetComponent<Text>();
        if (HideScore)
        {
            text.enabled = false;
        }
    }

    public void initValue (int score) {
        text.text = "" + score;
        if (HideScore)
        {
            text.enabled = false;
        }
    }

    public void addScore (int add,Vector2 scoreFrom) {
        // Example: a label showing "12" with add 3 becomes "15".
        text.text = "" + (int.Parse(text.text) + add);
        if (HideScore)
        {
            text.enabled = false;
        }
    }
}
