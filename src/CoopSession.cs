/// <summary>
/// The coop session as the menus see it. For now it only names the map scene to go back to, the
/// Unity name that SceneGeneralLogic routes.
/// </summary>
public static class CoopSession
{
    public static string MapScene()
    {
        return "MapMenuV4";
    }
}
