using System;

namespace ZG
{
    /// <summary>
    /// The Near B weapon's table. Its real values are not known: these are plain, consistent ones
    /// (attack and cooldown by grade 0 to 2, a fan in front of the player, a short freeze).
    /// </summary>
    [Serializable]
    public class Near_B_Data
    {
        [NonSerialized] public static int[] ATTACK = new int[] { 32, 40, 48 };
        [NonSerialized] public static float[] CD = new float[] { 0.6f, 0.55f, 0.5f };
        [NonSerialized] public static float ANIMATION_CD = 0.5f;
        [NonSerialized] public static float CRITICAL_RATE = 0.15f;
        [NonSerialized] public static float MAX_MISS_RATE = 0.1f;
        [NonSerialized] public static float ATTACK_RADIUS = 180;
        [NonSerialized] public static float SHOOT_FREEZE_TIME = 0.2f;
        [NonSerialized] public static float ATTACK_TRIGGER_TIME = 0.1f;
        [NonSerialized] public static int RETREAT_DISTANCE = 30;
        [NonSerialized] public static float ATTACK_HALF_DEGREE = 65;
        [NonSerialized] public static float ATTACK_INNER_FACTOR = 0.3f;
        [NonSerialized] public static float CAMERA_SHAKE_TIME = 0.1f;
        [NonSerialized] public static float CAMERA_SHAKE_RANGE = BasicCamera.CAMERA_SHAKE_RATIO * 2.0f;
    }
}
