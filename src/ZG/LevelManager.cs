using System;
using System.Collections.Generic;

namespace ZG
{
    /// <summary>
    /// The running level: it starts, runs, pauses and ends; it holds the cameras, the players, the
    /// NPCs and the static objects, the scorer, the combo, the music and the scenery, and runs them
    /// each frame. The level played is the one the map selected.
    /// </summary>
    [Serializable]
    public class LevelManager
    {
        [NonSerialized] public static int LEVEL_END_WIN = 1;
        [NonSerialized] public static int LEVEL_END_LOSE = 2;
        /// <summary>A two-player level whose other side went away.</summary>
        [NonSerialized] public static int LEVEL_END_OFFLINE = 3;
        /// <summary>Seconds of the start phase, when the players move but nothing attacks.</summary>
        [NonSerialized] public static float START_TIME = 1.0f;
        /// <summary>Seconds between the local player's fall and the lost end, while it can still be revived.</summary>
        [NonSerialized] public static float PLAYER_DIE_END_TIME = 2.0f;

        private const int STATE_START = 0;
        private const int STATE_RUN = 1;
        private const int STATE_PAUSE = 2;
        private const int STATE_END = 3;
        /// <summary>A dialog (charge or infinite buffs) holds the level until it is answered.</summary>
        private const int STATE_DIALOG = 4;
        /// <summary>The rewards: EXP and soft coin for each of the local player's kills, EXP for each of the best combo.</summary>
        [NonSerialized] public static int EXP_PER_KILL = 10;
        [NonSerialized] public static int SOFT_COIN_PER_KILL = 2;
        [NonSerialized] public static int EXP_PER_COMBO = 5;

        internal bool _isPvPLevel;
        internal NetworkGameManager _localNetworkGameManager = new NetworkGameManager();
        private readonly bool _friendlyFire;
        private readonly LevelDesign _levelDesign;
        private readonly BasicCamera _mainCamera;
        private readonly SceneManager _sceneManager;
        private readonly BasicPlayer _player;
        private BasicPlayer _remotePlayer;
        private readonly LevelScorer _levelScorer = new LevelScorer();
        private readonly Combo _combo;
        private readonly AudioManager _audioManager;
        private readonly UIAudioManager _uiAudioManager = new UIAudioManager();
        private readonly InLevelUIManager _inLevelUIManager;
        private readonly List<BasePreAnimatedParticle> _particleList = new List<BasePreAnimatedParticle>();
        private int _nextParticleRuntimeID;
        private readonly List<BaseNPC> _npcList = new List<BaseNPC>();
        private readonly List<BaseStaticObject> _staticObjectList = new List<BaseStaticObject>();
        private int _state = STATE_START;
        private float _startTimeLeft = START_TIME;
        private float _playerDieTimeLeft = -1;
        private int _nextNPCRuntimeID;
        private int _nextStaticObjectRuntimeID;

        public LevelManager()
        {
            MonoBasicLevel.levelManager = this;
            _isPvPLevel = CoopSession.Active;
            _friendlyFire = _isPvPLevel && CoopSession.FriendlyFire;
            _levelDesign = new LevelDesign(MapGeneralLogic_V4.SelectedLevelID);
            _mainCamera = new BasicCamera((GameObject)Object.Instantiate(Resources.Load(InLevelUIData.MAIN_CAMERA_RESOURCE_PATH)));
            _sceneManager = new SceneManager(_levelDesign.GetSceneSuiteID(), _mainCamera);
            var slots = new int[] { WeaponGeneralLogic.GetWeaponEquipAtSlot(1), WeaponGeneralLogic.GetWeaponEquipAtSlot(2), WeaponGeneralLogic.GetWeaponEquipAtSlot(3) };
            _player = new BasicPlayer(true, _isPvPLevel, new TouchController(), slots, PlayerData.BORN_POSITION + BornOffset(Network.player.id), LevelConstants.PLAYER_RUNTIME_ID_PREFIX + Network.player.id);
            if (_isPvPLevel)
            {
                // The other side's player, moved by what it sends; the host is player 0, its client 1.
                int other = Network.isServer ? 1 : 0;
                _remotePlayer = new BasicPlayer(false, true, new NetworkController(), slots, PlayerData.BORN_POSITION + BornOffset(other), LevelConstants.PLAYER_RUNTIME_ID_PREFIX + other);
            }
            _combo = new Combo((GameObject)Object.Instantiate(Resources.Load(InLevelUIData.IN_LEVEL_KILL_RESOURCE_PATH)));
            _audioManager = new AudioManager(_levelDesign.GetBGMID());
            _inLevelUIManager = new InLevelUIManager();
            _levelDesign.Start(this);
            _combo.Reset();
            _audioManager.StartBGM();
        }

        public virtual bool IsStart()
        {
            return _state == STATE_START;
        }

        public virtual bool IsRun()
        {
            return _state == STATE_RUN;
        }

        public virtual bool IsPause()
        {
            return _state == STATE_PAUSE;
        }

        public virtual bool IsEnd()
        {
            return _state == STATE_END;
        }

        public virtual bool IsPvPLevel()
        {
            return _isPvPLevel;
        }

        public virtual bool GetFrindlyFire()
        {
            return _friendlyFire;
        }

        public virtual int GetLevelType()
        {
            return _levelDesign.GetLevelType();
        }

        public virtual LevelDesign GetLevelDesign()
        {
            return _levelDesign;
        }

        public virtual BasicCamera GetMainCamera()
        {
            return _mainCamera;
        }

        public virtual BasicPlayer GetPlayer()
        {
            return _player;
        }

        public virtual BasicPlayer GetRemotePlayer()
        {
            return _remotePlayer;
        }

        public virtual LevelScorer GetLevelScorer()
        {
            return _levelScorer;
        }

        public virtual NetworkGameManager GetLocalNetworkGameManager()
        {
            return _localNetworkGameManager;
        }

        public virtual InLevelUIManager GetInLevelUIManager()
        {
            return _inLevelUIManager;
        }

        public virtual UIAudioManager GetUIAudioManager()
        {
            return _uiAudioManager;
        }

        public virtual List<BaseNPC> GetNPCList()
        {
            return _npcList;
        }

        public virtual List<BaseContainer> GetContainerList()
        {
            return Live<BaseContainer>();
        }

        public virtual List<BaseBarrier> GetBarrierList()
        {
            return Live<BaseBarrier>();
        }

        public virtual List<DefendTarget> GetDefendTargetList()
        {
            return Live<DefendTarget>();
        }

        /// <summary>What NPCs attack: the players that are up.</summary>
        public virtual List<INPCAttackable> GetAttackableList()
        {
            var list = new List<INPCAttackable> { _player };
            if (_remotePlayer != null) list.Add(_remotePlayer);
            return list;
        }

        private List<T> Live<T>() where T : BaseStaticObject
        {
            var list = new List<T>();
            foreach (BaseStaticObject o in _staticObjectList)
            {
                if (o is T t && !o.IsDead()) list.Add(t);
            }
            return list;
        }

        /// <summary>In a two-player level the host's players stand apart in depth.</summary>
        private static Vector3 BornOffset(int playerID)
        {
            return new Vector3(0, 0, 150 * playerID);
        }

        /// <summary>The host's NPCs; the client sees them as mirrors.</summary>
        public virtual BaseNPC SpawnNPC(int typeID, Vector3 bornPos)
        {
            var npc = new BaseNPC(typeID, LevelConstants.NPC_RUNTIME_ID_PREFIX + _nextNPCRuntimeID++, bornPos, true);
            _npcList.Add(npc);
            SendToOthers("SpawnNPC", npc.GetRuntimeID(), typeID, bornPos.x, bornPos.z);
            return npc;
        }

        /// <summary>The client's copy of a host NPC: it does not think, and hits on it go to the host.</summary>
        public virtual void AddNPCMirror(int runtimeID, int typeID, Vector3 bornPos)
        {
            if (FindNPC(runtimeID) == null)
            {
                _npcList.Add(new BaseNPC(typeID, runtimeID, bornPos, false));
            }
        }

        /// <summary>The client's level is up: it gets the NPCs that came before it was there.</summary>
        public virtual void OnClientReady()
        {
            foreach (BaseNPC npc in _npcList)
            {
                if (!npc.IsDying())
                {
                    SendToOthers("SpawnNPC", npc.GetRuntimeID(), npc.GetTypeID(), npc.GetPosition().x, npc.GetPosition().z);
                }
            }
        }

        public virtual BaseNPC FindNPC(int runtimeID)
        {
            return _npcList.Find(n => n.GetRuntimeID() == runtimeID);
        }

        /// <summary>The level's network view, on the BasicLevel object in a coop session.</summary>
        public virtual NetworkView GetMainLevelView()
        {
            return GameObject.Find("BasicLevel")?.networkView;
        }

        /// <summary>An RPC to the other side's level; nothing is sent outside a coop session.</summary>
        public virtual void SendToOthers(string name, params object[] args)
        {
            if (_isPvPLevel)
            {
                GetMainLevelView()?.RPC(name, RPCMode.Others, args);
            }
        }

        public virtual int NewStaticObjectRuntimeID()
        {
            return LevelConstants.STATIC_OBJ_RUNTIME_ID_PREFIX + _nextStaticObjectRuntimeID++;
        }

        public virtual void AddStaticObject(BaseStaticObject staticObject)
        {
            _staticObjectList.Add(staticObject);
        }

        /// <summary>
        /// A kill: the scorer counts it for the attacker's side, and the design's die triggers fire. The
        /// near weapon counts its own side's melee kills; the host caches here the other side's for the
        /// client, whose weapon cannot record them.
        /// </summary>
        public virtual void OnNPCDying(BaseNPC npc, BasicPlayer attacker)
        {
            if (npc.GetIsLocal())
            {
                SendToOthers("NPCDie", npc.GetRuntimeID(), attacker == _remotePlayer ? 1 - Network.player.id : Network.player.id);
            }
            _levelScorer.AddKill(attacker != null && attacker.IsLocal());
            if (attacker != null && !attacker.IsLocal())
            {
                AchivementGeneralLogic.CheckWeaponKillAchievement(attacker, npc, AchivementGeneralLogicData.MELEE_KILL_A);
            }
            _levelDesign.OnNPCDying(npc);
        }

        /// <summary>A broken crate leaves its explosion effect; the design's triggers fire.</summary>
        public virtual void OnStaticObjectDie(BaseStaticObject staticObject)
        {
            if (staticObject is BaseContainer)
            {
                int type = ParticleData.CONTAINER_EXPLODE_TYPE;
                Transform view = ((GameObject)Object.Instantiate(Resources.Load(ParticleData.PARTICLE_RESOURCE_PATH[type]))).transform;
                view.position = staticObject.GetPosition();
                _particleList.Add(new ContainerExplodeEffectParticle(view, type, _nextParticleRuntimeID++));
            }
            _levelDesign.OnStaticObjectDie(staticObject);
        }

        /// <summary>
        /// The local player fell: a stored life, else a free revive, revives it at once; otherwise the
        /// charge dialog offers a revive.
        /// </summary>
        public virtual void OnPlayerDied(BasicPlayer player)
        {
            if (player != _player)
            {
                return;
            }
            if (player.GetLifeBuff() > 0)
            {
                player.PlayRevive(true);
                return;
            }
            if (PossiveGeneralLogic.GetReviveFreeTimeLeft() > 0)
            {
                PossiveGeneralLogic.DecreaseReviveFreeTimeLeft();
                player.PlayRevive(false);
                return;
            }
            _playerDieTimeLeft = PLAYER_DIE_END_TIME;
            if (!_isPvPLevel)
            {
                _state = STATE_DIALOG;
            }
            _inLevelUIManager.ShowCharge(PossiveGeneralLogicData.GET_REVIVE_COST_HARDCOIN(player.GetReviveTime()));
        }

        /// <summary>The infinite supply opens its buff dialog, which holds the level.</summary>
        public virtual void LevelToInfinite(List<InfiniteBuffMeta> buffList)
        {
            _state = STATE_DIALOG;
            _inLevelUIManager.ShowInfinite(buffList);
        }

        /// <summary>A dialog was answered: the level runs again.</summary>
        public virtual void LevelToResume()
        {
            if (_state == STATE_DIALOG)
            {
                _state = STATE_RUN;
            }
        }

        /// <summary>The infinite buff that sends the player to the store: the level ends there.</summary>
        public virtual void LevelToStoreBreak()
        {
            EndLevel(LEVEL_END_WIN);
            Application.LoadLevel("StoreMenu");
        }

        /// <summary>A two-player game goes on behind the menu: only a level of one's own is held.</summary>
        public virtual void Pause()
        {
            if (_state == STATE_RUN && !_isPvPLevel)
            {
                _state = STATE_PAUSE;
            }
        }

        public virtual void Resume()
        {
            if (_state == STATE_PAUSE)
            {
                _state = STATE_RUN;
            }
        }

        public virtual void EndLevel(int status)
        {
            if (_state == STATE_END)
            {
                return;
            }
            _state = STATE_END;
            _inLevelUIManager.ResumeFromCharge();
            if (Network.isServer)
            {
                // The client's kills earned these achievements on the host; they are the client's to record.
                foreach (int id in _localNetworkGameManager._clientAchievements)
                {
                    SendToOthers("ClientAchievement", id);
                }
                SendToOthers("LevelEnd", status);
            }
            int kills = _levelScorer.GetLocalNPCKilled();
            int addEXP = kills * EXP_PER_KILL, comboEXP = _combo.GetMaxComboNumber() * EXP_PER_COMBO, addSoftCoin = kills * SOFT_COIN_PER_KILL;
            _inLevelUIManager.ShowEnd(status, addEXP, addSoftCoin, comboEXP);
            PlayerGeneralLogic.IncreaseEXP(addEXP + comboEXP);
            PlayerGeneralLogic.IncreaseSoftCoinNum(addSoftCoin);
            if (status == LEVEL_END_WIN)
            {
                MapGeneralLogic_V4.OpenLevel(_levelDesign.GetLevelID() + 1);
            }
            if (GetLevelType() == LevelDesign.CHALLENGE_LEVEL_TYPE)
            {
                MapGeneralLogic_V4.ClearChallengeStages(_levelDesign.GetLevelID(), _levelDesign.GetClearedStages());
            }
            PlayerGeneralLogic.Save();
            AchivementGeneralLogic.Save();
        }

        /// <summary>Leaves the level for the map.</summary>
        public virtual void QuitLevel()
        {
            EndLevel(LEVEL_END_LOSE);
            Application.LoadLevel(CoopSession.MapScene());
        }

        public virtual void Core()
        {
            _audioManager.Core();
            _inLevelUIManager.Core();
            if (_state == STATE_END || _state == STATE_PAUSE || _state == STATE_DIALOG)
            {
                return;
            }
            if (_state == STATE_START && (_startTimeLeft -= Time.deltaTime) <= 0)
            {
                _state = STATE_RUN;
            }
            _player.Core();
            _remotePlayer?.Core();
            if (_isPvPLevel)
            {
                Vector3 p = _player.GetPosition();
                SendToOthers("PlayerState", p.x, p.z, _player.IsFaceLeft(), _player.GetHP());
                foreach (BaseNPC npc in _npcList)
                {
                    if (npc.GetIsLocal() && !npc.IsDying())
                    {
                        SendToOthers("NPCState", npc.GetRuntimeID(), npc.GetPosition().x, npc.GetPosition().z);
                    }
                }
            }
            if (_state == STATE_RUN)
            {
                foreach (BaseNPC npc in _npcList.ToArray())
                {
                    npc.Core();
                }
            }
            _npcList.RemoveAll(n => n.IsDead());
            foreach (BaseStaticObject o in _staticObjectList.ToArray())
            {
                o.Core();
            }
            _staticObjectList.RemoveAll(o => o.IsDead());
            foreach (BasePreAnimatedParticle particle in _particleList.ToArray())
            {
                particle.Core();
                if (particle.IsActive() && particle.IsOver())
                {
                    particle.SetInActive();
                }
            }
            _levelDesign.CheckTriggers(_npcList.FindAll(n => !n.IsDying()).Count);
            _combo.Core();
            Vector3 camera = _mainCamera.GetPosition();
            _mainCamera.SetPosition(new Vector3(_player.GetPosition().x, camera.y, camera.z));
            _mainCamera.Core();
            _sceneManager.Core();
            CheckEnd();
        }

        private void CheckEnd()
        {
            if (_playerDieTimeLeft >= 0 && _player.IsDied())
            {
                _playerDieTimeLeft -= Time.deltaTime;
                if (_playerDieTimeLeft < 0)
                {
                    EndLevel(GetLevelType() == LevelDesign.CHALLENGE_LEVEL_TYPE ? LEVEL_END_WIN : LEVEL_END_LOSE);
                }
            }
            else if (_levelDesign.IsCleared() && (!_isPvPLevel || Network.isServer))
            {
                EndLevel(LEVEL_END_WIN);
            }
        }

        public virtual void Destroy()
        {
            _audioManager.StopBGM();
            _sceneManager.Destroy();
            if (MonoBasicLevel.levelManager == this)
            {
                MonoBasicLevel.levelManager = null;
            }
        }
    }
}
