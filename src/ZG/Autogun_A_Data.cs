/*
 * Static balance and display tables for the Autogun_A weapon. Per-grade arrays are indexed by
 * grade from 0 to TOTAL_GRADE_NUM, so each has six entries. Scalar fields apply at every grade.
 */
using System;
using UnityEngine;

namespace ZG
{
    [Serializable]
    public class Autogun_A_Data
    {
        [NonSerialized]
        public static int TOTAL_GRADE_NUM = 5;

        /// <summary>
        /// Attack rises by 6 per grade and max ammo by 30, so grade 2 gives 67 attack and 180 max
        /// ammo.
        /// </summary>
        [NonSerialized]
        public static int[] ATTACK = new int[] { 55, 61, 67, 73, 79, 85 };
        
        [NonSerialized]
        public static int[] MAX_AMMO = new int[] { 120, 150, 180, 210, 240, 270 };
        
        [NonSerialized]
        public static float[] CD = new float[] { 0.11f, 0.11f, 0.11f, 0.11f, 0.11f, 0.11f };

        [NonSerialized]
        public static float ANIMATION_CD = 0.1667f;

        [NonSerialized]
        public static float CRITICAL_RATE = 0.05f;

        [NonSerialized]
        public static float MAX_MISS_RATE = 0.6f;

        [NonSerialized]
        public static int SHOOT_RAND_ANGLE = 8;

        [NonSerialized]
        public static int PRICE_HARD = 30;
        
        [NonSerialized]
        public static int PRICE_SOFT;
        
        [NonSerialized]
        public static int UNLOCK_LEVEL = 19;

        [NonSerialized]
        public static string DISPLAY_TITLE = "TEXT39";

        [NonSerialized]
        public static string DISPLAY_DESCRIPTION = " ";

        /// <summary>
        /// Shares the ATTACK array object rather than a copy, so a write through either field shows
        /// in both; DISPLAY_AMMO and MAX_AMMO are linked the same way. Static initializers run in
        /// text order, so these fields must stay below the arrays they refer to, or they would be
        /// null.
        /// </summary>
        [NonSerialized]
        public static int[] DISPLAY_DAMAGE = ATTACK;

        [NonSerialized]
        public static float[] DISPLAY_FIRE_RATE = new float[] { 0.38f, 0.38f, 0.38f, 0.38f, 0.38f, 0.38f };

        /// <summary>
        /// Six zero entries; PRICE_SOFT is also 0, since it has no initializer.
        /// </summary>
        [NonSerialized]
        public static int[] DISPLAY_POWER = new int[6];

        [NonSerialized]
        public static int[] DISPLAY_AMMO = MAX_AMMO;

        [NonSerialized]
        public static int[] UPGRADE_PRICE_SOFT = new int[6];

        [NonSerialized]
        public static int[] UPGRADE_PRICE_HARD = new int[] { 0, 5, 8, 12, 16, 20 };

        [NonSerialized]
        public static float CAMERA_SHAKE_TIME = 0.02f;

        /// <summary>
        /// Computed once from BasicCamera's ratio when this class's static fields are initialized,
        /// so later changes to that ratio do not reach this value.
        /// </summary>
        [NonSerialized]
        public static float CAMERA_SHAKE_RANGE = BasicCamera.CAMERA_SHAKE_RATIO * 2.0f;

        [NonSerialized]
        public static Vector3 BULLET_INIT_POSITION_SHIFT = new Vector3(10.0f, 90.0f, 0.0f);
        
        /// <summary>
        /// A two-argument Vector3 converts implicitly to Vector2, keeping x and y, so these fields
        /// hold (300, 400) and (500, 600).
        /// </summary>
        [NonSerialized]
        public static Vector2 BULLET_INIT_SPEED_X_RANGE = new Vector3(300.0f, 400.0f);
        
        [NonSerialized]
        public static Vector2 BULLET_INIT_SPEED_Y_RANGE = new Vector3(500, 600);
        
        /// <summary>
        /// Here the first value is larger than the second, unlike the other ranges in this class.
        /// </summary>
        [NonSerialized]
        public static Vector2 BULLET_INIT_SPEED_Z_RANGE = new Vector3(-5.0f, -20.0f);
      
        [NonSerialized]
        public static Vector2 BULLET_INIT_SCALE_RANGE = new Vector2(1.0f, 1.0f);
        
        [NonSerialized]
        public static int BULLET_ROTATE_SPEED = 720;
        
        [NonSerialized]
        public static int BULLET_HIT_GROUND_LIMITED = 4;
    }
}
