using System;

namespace ZG
{
    /// <summary>
    /// The player's table. Its real values are not known: these are plain, consistent ones in the
    /// level's units (screen pixels).
    /// </summary>
    [Serializable]
    public class PlayerData
    {
        [NonSerialized] public static int LINE_FIRE_TOTAL_NUM = 5;
        [NonSerialized] public static string RESOURCE_PATH = "Player/Player";
        [NonSerialized] public static float HP_MAX = 100;
        [NonSerialized] public static float MOVE_SPEED = 240;
        [NonSerialized] public static int COLLISION_RADIUS = 40;
        /// <summary>Seconds the player counts as under attack after a hit.</summary>
        [NonSerialized] public static float UNDER_ATTACK_TIME = 0.5f;
        /// <summary>The share of the damage it deals that a hit gives back as HP.</summary>
        [NonSerialized] public static float LEECH_RATIO = 0.05f;
        [NonSerialized] public static Vector3 BORN_POSITION = new Vector3(200, 0, 300);
        /// <summary>The depth range the player and the NPCs walk in.</summary>
        [NonSerialized] public static float MIN_Z = 120;
        [NonSerialized] public static float MAX_Z = 680;
    }
}
