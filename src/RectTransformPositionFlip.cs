/*
 * Mirrors RectTransforms left-to-right across their parent by flipping the x of the anchors, pivot
 * and position, while keeping their size. Flipping twice restores the original layout.
 */
using UnityEngine;

public class RectTransformPositionFlip : MonoBehaviour
{
    public RectTransform[] rectTransforms;

    void Awake()
    {

    }

    public void flipAllRectTransforms()
    {
        foreach (RectTransform rectTransform in rectTransforms)
        {
            flipPosition(rectTransform);
        }
    }

    public void flipPosition(RectTransform rectTransform)
    {
        Vector2 anchorMin = rectTransform.anchorMin;
        Vector2 anchorMax = rectTransform.anchorMax;
        Vector2 pivot = rectTransform.pivot;
        Vector2 anchoredPosition = rectTransform.anchoredPosition;
        Vector2 size = rectTransform.rect.size;

        // Example: an x anchor range of 0.1–0.3 becomes 0.7–0.9; y is unchanged.
        rectTransform.anchorMin = new Vector2(1.0f - anchorMax.x, anchorMin.y);
        rectTransform.anchorMax = new Vector2(1.0f - anchorMin.x, anchorMax.y);

        rectTransform.pivot = new Vector2(1.0f - pivot.x, pivot.y);

        // Moving the anchors changes the rect, so the size recorded beforehand is re-applied.
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
        rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);

        RectTransform parentRectTransform = rectTransform.parent.GetComponent<RectTransform>();

        // Under a RectTransform parent, negating the anchored x (40 becomes -40) mirrors the
        // offset from the already mirrored anchor. Otherwise the local x is negated.
        if (parentRectTransform != null)
        {
            rectTransform.anchoredPosition = new Vector2(-anchoredPosition.x, anchoredPosition.y);
        }
        else
        {
            rectTransform.localPosition = new Vector3(-rectTransform.localPosition.x, rectTransform.localPosition.y, rectTransform.localPosition.z);
        }
    }
}
