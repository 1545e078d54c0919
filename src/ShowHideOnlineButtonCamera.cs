using UnityEngine;

/// <summary>
/// While enabled, this object hides the online button camera.
/// </summary>
public class ShowHideOnlineButtonCamera : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnEnable()
    {
        OnlineButtonCameraController.Show(false);
    }

    private void OnDisable()
    {
        OnlineButtonCameraController.Show(true);
    }
}
