using System;

namespace ZG
{
    /// <summary>
    /// Face ids and priorities. The real values are unknown: these are plain values. Id 0 is left
    /// for the default (normal) faces; a playing face gives way only to one of equal or higher
    /// priority, so die > hit > flap keeps a hit from cutting a death short.
    /// </summary>
    [Serializable]
    public class CharacterFaceData
    {
        [NonSerialized] public static int NPC_FLAP_FACE_ID = 1;
        [NonSerialized] public static int NPC_HIT_FACE_ID = 2;
        [NonSerialized] public static int NPC_DIE_FACE_ID = 3;

        [NonSerialized] public static int NPC_FLAP_FACE_PRIORITY = 1;
        [NonSerialized] public static int NPC_HIT_FACE_PRIORITY = 2;
        [NonSerialized] public static int NPC_DIE_FACE_PRIORITY = 3;

        [NonSerialized] public static int PLAYER_FLAP1_FACE_ID = 11;
        [NonSerialized] public static int PLAYER_FLAP2_FACE_ID = 12;
        [NonSerialized] public static int PLAYER_HIT_FACE_ID = 13;
        [NonSerialized] public static int PLAYER_DIE_FACE_ID = 14;
    }
}
