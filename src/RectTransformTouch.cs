/*
 * Polls mouse button 0 every frame and tests the pointer against this object's RectTransform rect.
 * A press inside raises onTouchDown, and a release inside raises onClicked. If the object has no
 * RectTransform, the component destroys itself in Start.
 */
using UnityEngine;
using UnityEngine.Events;

public class RectTransformTouch : MonoBehaviour
{

    RectTransform rectTransform;
    public UnityEvent onTouchDown;
    public UnityEvent onClicked;

    bool inTouchDown = false;
    // Use this for initialization
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        if (rectTransform == null)
        {
            Destroy(this);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The screen point is converted to world space at depth 10 from the main camera, then
            // into this transform's local space, which is the space rect.Contains checks against.
            Vector2 mousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
            bool isTouched = rectTransform.rect.Contains(transform.InverseTransformPoint(mousePosition));
            if (isTouched)
            {
                this.onTouchDown.Invoke();
            }
            // Set on any press, inside the rect or not, so onClicked fires whenever the release is
            // inside, even if the press began outside.
            inTouchDown = true;
        }

        if (Input.GetMouseButtonUp(0) && inTouchDown)
        {
            Vector2 mousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
            bool isTouched = rectTransform.rect.Contains(transform.InverseTransformPoint(mousePosition));
            if (isTouched)
            {
                this.onClicked.Invoke();
            }
            inTouchDown = false;
        }
    }
}
