/*
 * Displays the number of coins in a video reward in its Text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoRewardCoinContentController : MonoBehaviour
{
    public Text coin;

    private void Start()
    {
    }

    public void setValue(int number)
    {
        this.coin.text = number.ToString();
    }
}
