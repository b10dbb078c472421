using System.Collections.Generic;
using Godot;

public static class SceneGeneralLogic
{
    public const string CreditsScene = "Credits";

    /// <summary>
    /// Read by GetScenePathForName when the loading scene is skipped; it starts at the map menu
    /// until SetNextScene changes it.
    /// </summary>
    private static string _nextScene = "MapMenuV4";
    /// <summary>
    /// Device-specific variants (IPad, IPhone5) share the base scene's file, so each family loads
    /// one scene.
    /// </summary>
    private static readonly Dictionary<string, string> ScenePathByUnityName = new()
    {
        { "Credits", "res://Assets/Scenes/Menus/Credits.tscn" },
        { "IndexMenu", "res://Assets/Scenes/Menus/IndexMenu.tscn" },
        { "LoadingMenu", "res://Assets/Scenes/Menus/LoadingMenu.tscn" },
        { "LoadingMenuIPad", "res://Assets/Scenes/Menus/LoadingMenu.tscn" },
        { "LoadingMenuIPhone5", "res://Assets/Scenes/Menus/LoadingMenu.tscn" },
        { "MapMenuV4", "res://Assets/Scenes/Menus/MapMenuV4.tscn" },
        { "MapMenuV4IPad", "res://Assets/Scenes/Menus/MapMenuV4.tscn" },
        { "MapMenuV4IPhone5", "res://Assets/Scenes/Menus/MapMenuV4.tscn" },
        { "GameLevelScene", "res://Assets/Scenes/Levels/GameLevelScene.tscn" },
        { "MultiPlayerLobby", "res://Assets/Scenes/Coop/CoopLobby.tscn" },
        { "MultiPlayerLobbyIPad", "res://Assets/Scenes/Coop/CoopLobby.tscn" },
        { "MultiPlayerLobbyIPhone5", "res://Assets/Scenes/Coop/CoopLobby.tscn" },
        { "MultiPlayerRoom", "res://Assets/Scenes/Coop/CoopRoom.tscn" },
        { "MultiPlayerRoomIPad", "res://Assets/Scenes/Coop/CoopRoom.tscn" },
        { "MultiPlayerRoomIPhone5", "res://Assets/Scenes/Coop/CoopRoom.tscn" },
        { "AchieveMenu", "res://Assets/Scenes/Achieve/Achieve.tscn" },
        { "AchieveMenuIPad", "res://Assets/Scenes/Achieve/Achieve.tscn" },
        { "AchieveMenuIPhone5", "res://Assets/Scenes/Achieve/Achieve.tscn" },
        { "StoreMenu", "res://Assets/Scenes/Store/Store.tscn" },
        { "StoreMenuIPad", "res://Assets/Scenes/Store/Store.tscn" },
        { "StoreMenuIPhone5", "res://Assets/Scenes/Store/Store.tscn" },
    };

    public static string GetNextScene() => _nextScene;

    public static void SetNextScene(string nextScene) => _nextScene = nextScene;

    public static string GetScenePathForName(string unitySceneName)
    {
        // Skip the loading scene only when loading screens are off and the next scene is not
        // itself a loading scene, so a loading scene never stands in for another. The next scene
        // must also map to a file that exists. Otherwise the loading scene's own path is returned
        // below.
        if (IsLoadingScene(unitySceneName) && !GameOptions.ShowLoadingScreen && !IsLoadingScene(_nextScene)
            && ScenePathByUnityName.TryGetValue(_nextScene, out string loadingDestination) && ResourceLoader.Exists(loadingDestination))
        {
            return loadingDestination;
        }

        if (ScenePathByUnityName.TryGetValue(unitySceneName, out string scenePath))
        {
            return scenePath;
        }

        // Unknown or null-free unmapped names fall back to the index menu rather than failing the
        // load.
        return "res://Assets/Scenes/Menus/IndexMenu.tscn";
    }

    public static bool IsLoadingScene(string unitySceneName) => unitySceneName == "LoadingMenu" || unitySceneName == "LoadingMenuIPad" || unitySceneName == "LoadingMenuIPhone5";

    public static bool IsScenePorted(string unitySceneName)
    {
        // Unlike SceneExists, this has no fallback, so unmapped names return false.
        return ScenePathByUnityName.TryGetValue(unitySceneName, out string scenePath) && ResourceLoader.Exists(scenePath);
    }

    /// <summary>
    /// True for unknown names whenever the index menu file exists, because of the fallback path.
    /// </summary>
    public static bool SceneExists(string unitySceneName) => ResourceLoader.Exists(GetScenePathForName(unitySceneName));
}
