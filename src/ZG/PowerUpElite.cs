/*
 * Elite modifier that, on Start, multiplies its NPC's attack ratio by one plus
 * POWER_UP_INCREASE_RATIO.
 */
namespace ZG
{
    [System.Serializable]
    public class PowerUpElite : BaseElite
    {
        public PowerUpElite(BaseNPC npc) : base(npc)
        {
            ELITE_TYPE_ID = NPCData.POWER_UP_ELITE;
        }

        public override void Start()
        {
            _npc.ATTACK_RATIO = _npc.ATTACK_RATIO * (1.0f + NPCData.POWER_UP_INCREASE_RATIO);
        }
    }
}
