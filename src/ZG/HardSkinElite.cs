/*
 * An elite modifier that, in Start, lowers its NPC's NAGTIVE_EFFECT_RATIO by
 * NPCData.HARD_SKIN_DECREASE_RATIO and multiplies its HARD_SKIN_RETREAT_RATIO by
 * NPCData.HARD_SKIN_RETREAT_RATIO.
 */
using System;
using UnityEngine;
namespace ZG {
    [Serializable]
    public class HardSkinElite : BaseElite
    {
        public HardSkinElite(BaseNPC npc)
            : base(npc)
        {
            this.ELITE_TYPE_ID = NPCData.HARD_SKIN_ELITE;
        }

        public override void Start()
        {
            // Multiplies rather than sets, so with a decrease ratio of 0.3 a ratio of 1 becomes
            // 0.7, and calling Start again would lower it again.
            _npc.NAGTIVE_EFFECT_RATIO = _npc.NAGTIVE_EFFECT_RATIO * (1 - NPCData.HARD_SKIN_DECREASE_RATIO);
            _npc.HARD_SKIN_RETREAT_RATIO = _npc.HARD_SKIN_RETREAT_RATIO * NPCData.HARD_SKIN_RETREAT_RATIO;
        }
    }
}
