using System;

namespace ZG
{
    /// <summary>
    /// The pre-animated particles' table, by type id. The real values are not known: plain ones, the
    /// container explosion's flash a short white fade.
    /// </summary>
    [Serializable]
    public class ParticleData
    {
        [NonSerialized] public static int CONTAINER_EXPLODE_TYPE = 0;
        [NonSerialized] public static string[] PARTICLE_RESOURCE_PATH = new string[] { "Effect/Particle/ContainerExplode" };
        [NonSerialized] public static string[] PARTICLE_ANIMATION_NAME = new string[] { "ContainerExplodeAni" };
        [NonSerialized] public static Color CONTAINER_EXPLODE_FLASH_COLOR = new Color(1f, 1f, 1f, 0f);
        [NonSerialized] public static float CONTAINER_EXPLODE_FLASH_UP_TIME = 0.5f;
        [NonSerialized] public static float CONTAINER_EXPLODE_FLASH_HOLD_TIME = 0.25f;
        [NonSerialized] public static float CONTAINER_EXPLODE_FLASH_DOWN_TIME = 0.5f;
        [NonSerialized] public static int CONTAINER_EXPLODE_FLASH_TIMES = 1;
    }
}
