// The scene table: for each scene the code loads, its root objects with their components, the
// paths the code finds and the array counts; and the layouts of the Resources prefabs the code
// instantiates. Data only; the host holds no game logic.
using UnityEngine;
using static UnityEngine.StandIn.Engine;

public static partial class SceneTable
{
    public static void Register()
    {
        // The project's physics layers.
        LayerMask.names[8] = "PhysicsWorld";
        LayerMask.names[10] = "StickmanA";
        LayerMask.names[11] = "StickmanB";
        LayerMask.names[12] = "ArrowA";
        LayerMask.names[13] = "ArrowB";

        StartScenes();
        ShopPrefabs();
        MatchScenes();
        OnlineScenes();
    }

    static partial void StartScenes();
    static partial void ShopPrefabs();
    static partial void MatchScenes();
    static partial void OnlineScenes();

    static GameObject MainCamera()
    {
        GameObject cam = Make("Main Camera", typeof(Camera));
        cam.tag = "MainCamera";
        return cam;
    }
}
