// Stand-in for Steam: Steam is not on these machines and is not rebuilt; this only says it cannot be reached.
namespace ZG;

/// <summary>
/// Steam as the game sees it. The game would reach Steam through the Steam client and its Steamworks
/// library; this build carries no Steamworks binding and these machines run no Steam client, so Steam
/// cannot be reached and the local room origin is used.
/// </summary>
public static class SteamService
{
    /// <summary>Whether Steam can be reached: never, in this build.</summary>
    public static bool Available => false;
}
