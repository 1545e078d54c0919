/*
 * Sizes and places a camera's viewport and orthographic size so it draws exactly over a
 * RectTransform's area. UpdateRect runs in Start and again whenever this object has moved more
 * than one world unit since the last recalculation.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraFitRectTransform : MonoBehaviour
{
    public RectTransform RectTransform;
    public Camera Camera;

    public bool Validate;

    private Vector3 LastPosition = Vector3.zero;

    // Start is called before the first frame update
    void Start()
    {
        UpdateRect();
    }

    private void OnValidate()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The threshold avoids recomputing every frame. LastPosition starts at zero and Start does
        // not set it, so an object far from the origin recalculates again on its first Update.
        if ((transform.position - LastPosition).magnitude > 1)
        {
            UpdateRect();
            LastPosition = transform.position;
        }
    }

    void UpdateRect()
    {
        Rect rect = Camera.rect;

        Vector2 screenSize = RectTransform.TransformVector(RectTransform.rect.size);

        // The screen corners are taken through the main camera at the rect's depth, giving the
        // screen's world width and height.
        Vector2 screenMinInWorld = Camera.main.ScreenToWorldPoint(new Vector3(0f, 0f, RectTransform.position.z));
        Vector2 screenMaxInWorld = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, RectTransform.position.z));
        Vector2 screenSizeInWorld = screenMaxInWorld - screenMinInWorld;

        Vector2 PointInWorld = RectTransform.TransformPoint(RectTransform.rect.min);

        rect.size = new Vector2(screenSize.x / screenSizeInWorld.x, screenSize.y / screenSizeInWorld.y);
        // Maps the rect's world minimum corner into 0..1 viewport space by adding half the
        // screen's world size. Example: screen 10 units wide and min x at -2.5 gives (−2.5+5)/10 =
        // 0.25.
        rect.position = new Vector2((PointInWorld.x + screenSizeInWorld.x/2) / screenSizeInWorld.x, (PointInWorld.y + screenSizeInWorld.y/2) / screenSizeInWorld.y);

        // Half the rect's world height, so the vertical view exactly spans the rect; the camera is
        // then centred on the rect.
        Camera.orthographicSize = screenSize.y / 2f;
        Camera.rect = rect;

        var cameraPosition = RectTransform.TransformPoint(RectTransform.rect.center);
        cameraPosition.z = Camera.transform.position.z;
        Camera.transform.position = cameraPosition;
    }
}
