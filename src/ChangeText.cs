/*
 * Sets a UI Text's content, or adds an integer to the number it shows; int.Parse throws if that
 * text isn't an integer.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeText : MonoBehaviour
{
    public Text text;

    void Start()
    {

    }

    public void changeText(string str)
    {
        text.text = str;
    }

    public void addValue(int add)
    {
        text.text = (int.Parse(text.text) + add).ToString();
    }
}
