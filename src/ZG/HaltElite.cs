/*
 * An elite modifier that, every NPCData.HALT_CD seconds, halts any player within
 * NPCData.HALT_RANGE of its NPC. Only the instance where the NPC is local counts down; in PvP
 * levels only the network server applies the halt, to both the local and remote players.
 */
using System;
using UnityEngine;
namespace ZG {
    [Serializable]
    public class HaltElite : BaseElite
    {
        private float _activeCD;

        public HaltElite(BaseNPC npc)
            : base(npc)
        {
            this.ELITE_TYPE_ID = NPCData.HALT_ELITE;
        }

        public override void Start()
        {
            // Start must run before Core; with the default 0, the first Core call would trigger at
            // once.
            _activeCD = NPCData.HALT_CD;
        }

        public override void Core()
        {
            base.Core();
            if (_npc.GetIsLocal()) {
                // Only the NPC's local owner runs the timer, so the halt is not applied again by
                // other instances.
                _activeCD -= Time.deltaTime;
                if (_activeCD < 0) {

                    // Outside PvP only the local player can be halted.
                    if (!MonoBasicLevel.levelManager.IsPvPLevel()) {
                        if (PlayerInEffectRange(MonoBasicLevel.levelManager.GetPlayer(),NPCData.HALT_RANGE)) {
                            MonoBasicLevel.levelManager.GetPlayer().SetHalt();
                        }
                    }
                    else {
                        // In PvP a local NPC on a client does nothing here, but it still resets
                        // its timer and flashes below.
                        if (Network.isServer) {
                            if (PlayerInEffectRange(MonoBasicLevel.levelManager.GetPlayer(),NPCData.HALT_RANGE)) {
                                MonoBasicLevel.levelManager.GetPlayer().SetHalt();
                            }
                            if (PlayerInEffectRange(MonoBasicLevel.levelManager.GetRemotePlayer(),NPCData.HALT_RANGE)) {
                                MonoBasicLevel.levelManager.GetRemotePlayer().SetHalt();
                            }
                        }
                    }
                    // The timer resets and the icon flashes whether or not any player was in
                    // range.
                    _activeCD = NPCData.HALT_CD;
                    ShowIconFlashEffect();
                } 
            }
        }
    }
}
