using UnityEngine;

public class OnlineReconnectButtonController : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }
    public void Reconnect()
    {
        // Setting the flag before logging out makes the initializer reconnect from scratch once
        // the scene reloads.
        OnlineInitializeUIController.ForceInitialize = true;
        OnlineCommunicateLoginController.i.LogOut();
        OnlineSceneManager.loadSelectMode();
    }
}
