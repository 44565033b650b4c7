// The engine's part that scene files would hold: a builder per scene name and prefab path (blank art, no game logic).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    // The minigame prefabs that the minigame view's loader knows, "<DISASTER>_<HAZARD>".
    public static readonly List<string> MinigameKeys = new List<string>();

    /// <summary>
    /// Registers the flow's first scene and a BlackCamera prefab with builders of their own, then
    /// calls each partial registration method in the order listed.
    /// </summary>
    public static void Register()
    {
        // The GameObject constructor that takes component types adds a FlowManager to the new
        // object, so the first scene is that single object.
        SceneManager.RegisterScene(GameHost.FIRST_SCENE, () => new GameObject("FlowManager", typeof(FlowManager)));
        // The black camera prefab is only an object with a Camera component at its defaults.
        Resources.RegisterPrefab("Prefabs/Cameras/BlackCamera", () => new GameObject("BlackCamera", typeof(Camera)));
        RegisterStartScenes();
        RegisterStartPathScenes();
        RegisterMissionScenes();
        RegisterHookPrefabs();
        RegisterRacePrefabs();
        RegisterSearchPrefabs();
        RegisterStoreScenes();
        RegisterBossScenes();
        RegisterMorbotsLiftPrefab();
        RegisterMorbotsRacePrefab();
        RegisterDigPrefabs();
        RegisterSonarPrefabs();
        RegisterLadderPrefabs();
        RegisterSprayPrefabs();
        RegisterLaserPrefabs();
        RegisterNitroPrefabs();
        RegisterZalvimexPrefabs();
        RegisterSettingsScenes();
        RegisterMoreAppsScenes();
    }

    /// <summary>
    /// Each of these partial methods has no body or access modifier here, so C# requires it to
    /// return void and treats it as private; the body given in another declaration of Scenes, such
    /// as the settings or search registrations, is what runs, and if none is given the call does
    /// nothing.
    /// </summary>
    static partial void RegisterStartScenes();

    static partial void RegisterStartPathScenes();

    static partial void RegisterMissionScenes();

    static partial void RegisterHookPrefabs();

    static partial void RegisterRacePrefabs();

    static partial void RegisterSearchPrefabs();

    static partial void RegisterStoreScenes();

    static partial void RegisterBossScenes();

    static partial void RegisterMorbotsLiftPrefab();

    static partial void RegisterMorbotsRacePrefab();

    static partial void RegisterDigPrefabs();

    static partial void RegisterSonarPrefabs();

    static partial void RegisterLadderPrefabs();

    static partial void RegisterSprayPrefabs();

    static partial void RegisterLaserPrefabs();

    static partial void RegisterNitroPrefabs();

    static partial void RegisterZalvimexPrefabs();

    static partial void RegisterSettingsScenes();
    static partial void RegisterMoreAppsScenes();
}
