// The engine's part that scene files would hold: a builder per scene name and prefab path (blank art, no game logic).
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    public static void Register()
    {
        SceneManager.RegisterScene(GameHost.FIRST_SCENE, () => new GameObject("FlowManager", typeof(FlowManager)));
        Resources.RegisterPrefab("Prefabs/Cameras/BlackCamera", () => new GameObject("BlackCamera", typeof(Camera)));
        RegisterStartScenes();
        RegisterMissionScenes();
    }

    static partial void RegisterStartScenes();

    static partial void RegisterMissionScenes();
}
