/*
 * Static tuning values for the ZIGZAW_A weapon; the per-grade arrays have six entries, one more
 * than TOTAL_GRADE_NUM.
 */
using System;

namespace ZG
{
    [Serializable]
    public class ZigZaw_A_Data
    {
        [NonSerialized] public static int TOTAL_GRADE_NUM = 5;
        [NonSerialized] public static int[] ATTACK = new int[] {60, 70, 80, 90, 100, 110};
        [NonSerialized] public static float[] CD = new float[] {0.1F, 0.1F, 0.1F, 0.1F, 0.1F, 0.1F };
        [NonSerialized] public static float ANIMATION_CD = 0.1F;

        [NonSerialized] public static float MAX_MISS_RATE = 0.1F;
        [NonSerialized] public static float CRITICAL_RATE = 0.05F;

        [NonSerialized] public static float ATTACK_RADIUS = 200;

        [NonSerialized] public static int PRICE_SOFT = 0;
        [NonSerialized] public static int PRICE_HARD = 50;
        [NonSerialized] public static int UNLOCK_LEVEL = 1;

        [NonSerialized] public static string DISPLAY_TITLE = "TEXT49"; 
        [NonSerialized] public static string DISPLAY_DESCRIPTION = " ";
        /// <summary>
        /// This field is assigned the ATTACK array itself, not a copy, so a change to either shows
        /// in both.
        /// </summary>
        [NonSerialized] public static int[] DISPLAY_DAMAGE = ATTACK;
        [NonSerialized] public static float[] DISPLAY_FIRE_RATE = new float[] { 0.5F, 0.5F, 0.5F, 0.5F, 0.5F, 0.5F };
        /// <summary>
        /// new int[6] leaves all six entries at 0, as in DISPLAY_AMMO and UPGRADE_PRICE_SOFT.
        /// </summary>
        [NonSerialized] public static int[] DISPLAY_POWER = new int[6];
        [NonSerialized] public static int[] DISPLAY_AMMO = new int[6];

        [NonSerialized] public static int[] UPGRADE_PRICE_SOFT = new int[6];
        /// <summary>
        /// After the free first entry, each grade costs 8 more than the one before.
        /// </summary>
        [NonSerialized] public static int[] UPGRADE_PRICE_HARD = new int[] { 0, 10, 18, 26, 34, 42 };

        [NonSerialized] public static float CAMERA_SHAKE_TIME = 0.03F;
        /// <summary>
        /// The value is three times BasicCamera.CAMERA_SHAKE_RATIO, read when this type's static
        /// fields are initialized.
        /// </summary>
        [NonSerialized] public static float CAMERA_SHAKE_RANGE = BasicCamera.CAMERA_SHAKE_RATIO * 3.0F;
    }
}
