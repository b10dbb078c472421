/*
 * Holds static level settings: platform tilt, removal and lock ranges, and bit prefixes that tag
 * runtime IDs by object kind.
 */
using System.Text.Json;
using Godot;
using ZG;

namespace ZG
{
    [System.Serializable]
    public class LevelConstants
    {
        [System.NonSerialized]
        public static int PLANTFORM_RATATION_X = 25;

        /// <summary>
        /// Evaluated once when the class initializes, so a later change to PLANTFORM_RATATION_X
        /// does not update it; at 25 degrees it is about 0.466.
        /// </summary>
        [System.NonSerialized]
        public static float Z_Y_RATIO = Mathf.Tan(PLANTFORM_RATATION_X * Mathf.Deg2Rad);

        [System.NonSerialized]
        public static int LEVEL_ORIGIN_X;

        [System.NonSerialized]
        public static int LEVEL_ORIGIN_Y;

        [System.NonSerialized]
        public static int OBJECT_REMOVE_RANGE = 480;

        [System.NonSerialized]
        public static int LEVEL_LEFT_LOCK_RANGE = 960;

        [System.NonSerialized]
        public static int DYNAMIC_OBJ_RUNTIME_ID_PREFIX = 1 << 28;

        [System.NonSerialized]
        public static int STATIC_OBJ_RUNTIME_ID_PREFIX = 1 << 29;

        /// <summary>
        /// 3 &lt;&lt; 28 sets bits 28 and 29 together.
        /// </summary>
        [System.NonSerialized]
        public static int NPC_RUNTIME_ID_PREFIX = (1 << 28) * 3;

        [System.NonSerialized]
        public static int PLAYER_RUNTIME_ID_PREFIX = 1 << 30;

        /// <summary>
        /// ANDing with this keeps the low 28 bits, which strips any prefix and leaves the bare ID.
        /// </summary>
        [System.NonSerialized]
        public static int RUNTIME_ID_PREFIX_MASK = (1 << 28) - 1;
    }
}
