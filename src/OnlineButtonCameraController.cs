/*
 * Shows the online-button camera only while the static count is zero. Show(false) lowers the count
 * and Show(true) raises it, so each hide must be matched by one show.
 */
using UnityEngine;

public class OnlineButtonCameraController : MonoBehaviour
{
    public static Camera camera;

    static int count = 0;

    void Awake()
    {
        camera = GetComponentInChildren<Camera>();
        camera.gameObject.SetActive(count == 0);
    }

    public static void Show(bool show)
    {
        count += show ? 1 : -1;

        if (camera != null)
        {
            camera.gameObject.SetActive(count==0);
        }
    }
}
