/*
 * Shows one video reward item by setting its count text and icon sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoRewardItemContentController : MonoBehaviour
{
    public Text number;
    public Image icon;

    private void Start()
    {
    }

    public void setValue(int number, Sprite sprite)
    {
        this.number.text = number.ToString();
        this.icon.sprite = sprite;
    }
}
