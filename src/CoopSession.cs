using ZG;

/// <summary>
/// The coop session as the menus and the level see it. A session is on while this side hosts a room
/// or has joined one (Network's current side), and a level played then is the two-player level; the
/// map to go back to is then the room, the Unity name that SceneGeneralLogic routes.
/// </summary>
public static class CoopSession
{
    public static bool Active => Network.isServer || Network.isClient;

    /// <summary>Whether the players' blows hit each other in the session's levels.</summary>
    public static bool FriendlyFire { get; set; }

    public static string MapScene()
    {
        return Active ? "MultiPlayerRoom" : "MapMenuV4";
    }
}
