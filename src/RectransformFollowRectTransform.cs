/*
 * Each frame copies a destination RectTransform's world position and rect size onto this
 * RectTransform.
 */
using UnityEngine;

public class RectransformFollowRectTransform : MonoBehaviour
{
    public RectTransform destination;

    RectTransform rectTransform;

    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        if (destination != null && rectTransform != null)
        {
            rectTransform.position = destination.position;
            // The size is set through the current anchors, so this rect takes the destination's
            // width and height even when the two use different anchors. Scale is not copied.
            rectTransform.SetSizeWithCurrentAnchors(
            RectTransform.Axis.Horizontal, destination.rect.width);

            rectTransform.SetSizeWithCurrentAnchors(
            RectTransform.Axis.Vertical, destination.rect.height);
        }
    }
}
