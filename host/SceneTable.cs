// The scene table: for each scene the code loads, its root objects with their components, the
// paths the code finds and the array counts. Data only; the host holds no game logic.
using System;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static UnityEngine.StandIn.Engine;

public static class SceneTable
{
    public static void Register()
    {
        // The project's physics layers.
        LayerMask.names[8] = "PhysicsWorld";
        LayerMask.names[10] = "StickmanA";
        LayerMask.names[11] = "StickmanB";
        LayerMask.names[12] = "ArrowA";
        LayerMask.names[13] = "ArrowB";

        RegisterScene("StartScene", StartScene);
    }

    static GameObject Camera()
    {
        GameObject cam = Make("Main Camera", typeof(Camera));
        cam.tag = "MainCamera";
        return cam;
    }

    static void StartScene()
    {
        Camera();
        Make("Ads", typeof(ShowAds));
        Make("Canvas", typeof(Canvas), typeof(StartSceneController));
        Make("Canvas/SinglePlayer/GameObject/Score", typeof(Text));
        Make("Canvas/Coin", typeof(CoinController));
        Make("Canvas/Diamond", typeof(DiamondController));
    }
}
