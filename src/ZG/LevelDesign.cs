using System;
using System.Collections.Generic;

namespace ZG
{
    /// <summary>
    /// What a level holds and how it is won. Its real tables are not known: level n plays scene suite
    /// 6 + (n - 1) % 6 with its waves of NPCs (wave w of level n has 2 + w NPCs of growing type), three
    /// crates and a barrier, and on even levels a defend target to destroy. A normal level is won when
    /// its last wave is cleared (and its defend target destroyed); a challenge level repeats its waves
    /// until the player falls, counting a point a kill, and leaves an infinite supply after each round
    /// of waves. From level 2 on each wave's leader is an elite (halt, hard skin, power up in turn).
    /// Die and left-count triggers drive it: each wave's leader drops money when it dies, and the
    /// next wave comes when none is left.
    /// </summary>
    [Serializable]
    public class LevelDesign
    {
        [NonSerialized] public static int NORMAL_LEVEL_TYPE = 1;
        /// <summary>The level type of the challenge levels (the infinite challenge).</summary>
        [NonSerialized] public static int CHALLENGE_LEVEL_TYPE = 60;
        /// <summary>How far ahead of the player a wave comes in, and the room between its NPCs.</summary>
        [NonSerialized] public static int WAVE_DISTANCE = 450;
        [NonSerialized] public static int WAVE_SPACING = 60;

        private readonly int _levelID;
        private readonly int _levelType;
        private readonly int _waveNum;
        private readonly List<NpcDieTrigger> _npcDieTriggers = new List<NpcDieTrigger>();
        private readonly List<NpcLeftCountTrigger> _npcLeftCountTriggers = new List<NpcLeftCountTrigger>();
        private readonly List<StaticObjectDieTrigger> _staticObjectDieTriggers = new List<StaticObjectDieTrigger>();
        private LevelManager _level;
        private int _nextWave;
        private int _challengeScore;
        private int _supplyRound;
        private bool _wavesCleared;
        private bool _hasDefendTarget;

        public LevelDesign(int levelID)
        {
            _levelID = levelID;
            _levelType = Array.IndexOf(MapGeneralLogic_V4.CHALLENGE_LEVEL_ID, levelID) >= 0 ? CHALLENGE_LEVEL_TYPE : NORMAL_LEVEL_TYPE;
            _waveNum = 2 + levelID / 2;
        }

        public virtual int GetLevelID()
        {
            return _levelID;
        }

        public virtual int GetLevelType()
        {
            return _levelType;
        }

        public virtual int GetSceneSuiteID()
        {
            return SceneData.SCENE_SUITE_6 + (_levelID - 1) % 6;
        }

        public virtual int GetBGMID()
        {
            return AudioData.BGM_1 + (_levelID - 1) % 3;
        }

        public virtual int GetChallengeScore()
        {
            return _challengeScore;
        }

        /// <summary>The rounds of waves a challenge level has cleared.</summary>
        public virtual int GetClearedStages()
        {
            return _supplyRound;
        }

        public virtual bool IsCleared()
        {
            return _wavesCleared && !_hasDefendTarget;
        }

        /// <summary>Builds the static objects and the first wave.</summary>
        public virtual void Start(LevelManager level)
        {
            _level = level;
            int x = (int)PlayerData.BORN_POSITION.x;
            int[] crates = { StaticObjectData.CONTAINER_01_TYPE, StaticObjectData.CONTAINER_02_TYPE, StaticObjectData.CONTAINER_03_TYPE };
            for (int i = 0; i < crates.Length; i++)
            {
                var drops = new List<int> { i == 1 ? StaticObjectData.AMMO_01_TYPE : StaticObjectData.MEDIC_01_TYPE, StaticObjectData.MONEY_01_TYPE };
                Transform view = BaseStaticObject.NewView(crates[i]);
                int id = level.NewStaticObjectRuntimeID(), cx = x + 300 + 250 * i, cz = 250 + 120 * i;
                level.AddStaticObject(i == 0 ? new Container_01(view, cx, cz, drops, id, true)
                    : i == 1 ? new Container_02(view, cx, cz, drops, id, true) : new Container_03(view, cx, cz, drops, id, true));
            }
            level.AddStaticObject(new BaseBarrier(x + 900, 500, level.NewStaticObjectRuntimeID()));
            // A two-player level has no defend target: each side's static objects are its own.
            if (_levelType == NORMAL_LEVEL_TYPE && _levelID % 2 == 0 && !level.IsPvPLevel())
            {
                var target = new DefendTarget(x + 1200, 400, level.NewStaticObjectRuntimeID());
                level.AddStaticObject(target);
                _hasDefendTarget = true;
                _staticObjectDieTriggers.Add(new StaticObjectDieTrigger(target.GetRuntimeID(), () => _hasDefendTarget = false));
            }
            // In a two-player level the host brings the waves; the client sees them as mirrors.
            if (!level.IsPvPLevel() || Network.isServer)
            {
                SpawnNextWave();
            }
        }

        private void SpawnNextWave()
        {
            if (_nextWave == _waveNum)
            {
                if (_levelType != CHALLENGE_LEVEL_TYPE)
                {
                    _wavesCleared = true;
                    return;
                }
                _nextWave = 0;
                SpawnInfiniteSupply();
            }
            int w = _nextWave++;
            Vector3 p = _level.GetPlayer().GetPosition();
            for (int i = 0; i < 2 + w; i++)
            {
                int type = NPCData.TYPE_LIST[Math.Min(NPCData.TYPE_LIST.Length - 1, (_levelID - 1) / 2 + w)];
                float z = PlayerData.MIN_Z + (i * 97 + w * 53) % (int)(PlayerData.MAX_Z - PlayerData.MIN_Z);
                BaseNPC npc = _level.SpawnNPC(type, new Vector3(p.x + WAVE_DISTANCE + i * WAVE_SPACING, 0, z));
                if (i == 0)
                {
                    _npcDieTriggers.Add(new NpcDieTrigger(npc.GetRuntimeID(), () => DropMoney(npc)));
                    if (_levelID >= 2)
                    {
                        npc.SetElite(w % 3 == 0 ? new HaltElite(npc) : w % 3 == 1 ? new HardSkinElite(npc) : new PowerUpElite(npc));
                    }
                }
            }
            _npcLeftCountTriggers.Add(new NpcLeftCountTrigger(0, SpawnNextWave));
        }

        /// <summary>A supply box ahead of the player; every other round it offers a life and the store instead of HP and ammo.</summary>
        private void SpawnInfiniteSupply()
        {
            _supplyRound++;
            List<InfiniteBuffMeta> buffs = new List<InfiniteBuffMeta>();
            if (_supplyRound % 2 == 1)
            {
                buffs.Add(new InfiniteBuffMeta(InfiniteBuffMeta.HP_BUFF_TYPE, 0.25f));
                buffs.Add(new InfiniteBuffMeta(InfiniteBuffMeta.AMMO_BUFF_TYPE, 0.5f));
            }
            else
            {
                buffs.Add(new InfiniteBuffMeta(InfiniteBuffMeta.LIFE_BUFF_TYPE, 1f));
                buffs.Add(new InfiniteBuffMeta(InfiniteBuffMeta.STORE_BUFF_TYPE, 0f));
            }
            buffs.Add(new InfiniteBuffMeta(InfiniteBuffMeta.ATK_BUFF_TYPE, 0.25f));
            Vector3 p = _level.GetPlayer().GetPosition();
            _level.AddStaticObject(new Infinite_01(BaseStaticObject.NewView(StaticObjectData.INFINITE_01_TYPE), (int)p.x + 200, (int)p.z, buffs, _level.NewStaticObjectRuntimeID()));
        }

        private void DropMoney(BaseNPC leader)
        {
            Vector3 p = leader.GetPosition();
            _level.AddStaticObject(new BaseGood(StaticObjectData.MONEY_02_TYPE, (int)p.x, (int)p.z, _level.NewStaticObjectRuntimeID()));
        }

        /// <summary>A kill: the challenge score counts it, and the NPC's die triggers fire.</summary>
        public virtual void OnNPCDying(BaseNPC npc)
        {
            _challengeScore++;
            foreach (NpcDieTrigger trigger in _npcDieTriggers.FindAll(t => t.GetNpcID() == npc.GetRuntimeID()))
            {
                _npcDieTriggers.Remove(trigger);
                trigger.GetCallback()();
            }
        }

        public virtual void OnStaticObjectDie(BaseStaticObject staticObject)
        {
            foreach (StaticObjectDieTrigger trigger in _staticObjectDieTriggers.FindAll(t => t.GetStaticObjectID() == staticObject.GetRuntimeID()))
            {
                _staticObjectDieTriggers.Remove(trigger);
                trigger.GetCallback()();
            }
        }

        /// <summary>Left-count triggers fire once no more NPCs than their count are left.</summary>
        public virtual void CheckTriggers(int npcLeft)
        {
            foreach (NpcLeftCountTrigger trigger in _npcLeftCountTriggers.FindAll(t => npcLeft <= t.GetCount()))
            {
                _npcLeftCountTriggers.Remove(trigger);
                trigger.GetCallback()();
            }
        }
    }
}
