/*
 * Mirrors this panel and each listed item horizontally: rightHand true gives a negative x scale,
 * false a positive one. Because of Mathf.Abs, repeating a call with the same argument leaves the
 * scale unchanged.
 */
using UnityEngine;

public class ItemPanelFlip : MonoBehaviour
{
    public Transform[] items;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void rightHand(bool _rightHand)
    {
        foreach(Transform item in items)
        {
            item.localScale = new Vector3((_rightHand ? -1 : 1) * Mathf.Abs(item.localScale.x), item.localScale.y, item.localScale.z);
        }
        transform.localScale = new Vector3((_rightHand ? -1 : 1) * Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
    }
}
