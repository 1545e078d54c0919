/*
 * Whenever this RectTransform's size changes, it sets the parent's size to zero on the selected
 * axes, keeping the parent's current anchors.
 */
using UnityEngine;

public class ParentSizeUpdate : MonoBehaviour
{
    RectTransform parentRectTransform;

    public bool horizontal = true;
    public bool vertical = true;

    // Use this for initialization
    void Start()
    {
        parentRectTransform = transform.parent.GetComponent<RectTransform>();
    }

    private void OnRectTransformDimensionsChange()
    {
        // The parent is cached in Start, so size changes reported before Start are ignored.
        if (parentRectTransform == null)
        {
            return;
        }
        if (horizontal)
        {
            // SetSizeWithCurrentAnchors adjusts sizeDelta so the parent's rect width becomes 0
            // with its current anchors.
            parentRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0);
        }
        if (vertical)
        {
            parentRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
        }
    }

}
