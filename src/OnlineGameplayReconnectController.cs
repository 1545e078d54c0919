/*
 * Popup component; ShowPopup returns an instance from UniGOFunc.InstantiatePopup by the name
 * "Reconnect Popup".
 */
using UnityEngine;

public class OnlineGameplayReconnectController : MonoBehaviour
{
    void Start()
    {

    }

    public static OnlineGameplayReconnectController ShowPopup()
    {
        return UniGOFunc.InstantiatePopup<OnlineGameplayReconnectController>("Reconnect Popup");
    }
}
