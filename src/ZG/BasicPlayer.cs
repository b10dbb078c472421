using System;
using System.Collections.Generic;

namespace ZG
{
    /// <summary>
    /// A player of the level: its view, the controller it reads, its HP, its faces and voice, and one
    /// weapon state per equipped slot. Pressing another slot's button readies that weapon; the state
    /// of the current slot moves the player and attacks. NPCs attack it; at no HP it dies and may be
    /// revived.
    /// </summary>
    [Serializable]
    public class BasicPlayer : INPCAttackable, ICollision
    {
        // The ratios the weapon states read; plain values, 1 where nothing raises them.
        public float NEAR_CD_RATIO = 1.0f;
        public float NEAR_ATK_RATIO = 1.0f;
        public float ATTACK_RATIO = 1.0f;
        /// <summary>The chance that a hit slows the NPC.</summary>
        public float SLOW_NPC_DOWN_RATIO = 0.2f;
        /// <summary>The speed a slowed NPC keeps.</summary>
        public float SLOW_NPC_DOWN_SPEED_RATIO = 0.5f;
        /// <summary>Seconds a slow lasts.</summary>
        public float CNT_RATIO = 2.0f;

        private readonly GameObject _view;
        private readonly Transform _transform;
        private readonly IController _controller;
        private readonly CharacterFaceManager _faceManager;
        private readonly CVManager _cvManager = new CVManager();
        private readonly BasePlayerState[] _weaponStates;
        private readonly List<BaseNPC> _attackNPCList = new List<BaseNPC>();
        private readonly XPer _hp = new XPer(PlayerData.HP_MAX);
        private readonly bool _isLocal;
        private readonly bool _isPvP;
        private readonly int _runtimeID;
        private int _currentSlot;
        private bool _isFaceLeft;
        private bool _isDied;
        private bool _hitThisFrame;
        private bool _justOnHit;
        private float _underAttackTimeLeft;
        private readonly HaltParticle _haltParticle;
        private float _haltTimeLeft;
        private int _reviveTime;
        // The infinite mode's buffs: HP and ammo wait to be taken, attack and ammo ratios add up, lives are kept.
        private float _hpBuff;
        private float _ammoBuff;
        private float _ammoRatioBuff;
        private float _atkBuff;
        private int _lifeBuff;

        public BasicPlayer(bool isLocal, bool isPvP, IController controller, int[] slotWeaponIDs, Vector3 bornPos, int runtimeID)
        {
            _isLocal = isLocal;
            _isPvP = isPvP;
            _controller = controller;
            _runtimeID = runtimeID;
            _view = (GameObject)Object.Instantiate(Resources.Load(PlayerData.RESOURCE_PATH));
            _transform = _view.transform;
            SetPosition(bornPos);
            Mesh face = ((MeshFilter)_transform.Find("Face").GetComponent(typeof(MeshFilter))).mesh;
            // The player's face sheet is laid out as the NPCs': normal, flap, hit and die rows.
            _faceManager = new CharacterFaceManager(new BaseCharacterFace[]
            {
                new BaseCharacterFace(0, 0, 0f, NPC_01_Data.NPC_NORMAL_FACE_UV_LIST, 0, null, null),
                new BaseCharacterFace(CharacterFaceData.PLAYER_FLAP1_FACE_ID, CharacterFaceData.NPC_FLAP_FACE_PRIORITY, NPC_01_Data.NPC_FLAP_FACE_TIME, NPC_01_Data.NPC_FLAP_FACE_UV_LIST, 0, NPC_01_Data.NPC_FLAP_FACE_SEQUENCE_TIME, NPC_01_Data.NPC_FLAP_FACE_SEQUENCE_ID),
                new BaseCharacterFace(CharacterFaceData.PLAYER_FLAP2_FACE_ID, CharacterFaceData.NPC_FLAP_FACE_PRIORITY, NPC_01_Data.NPC_FLAP_FACE_TIME, NPC_01_Data.NPC_FLAP_FACE_UV_LIST, 1, new float[] { NPC_01_Data.NPC_FLAP_FACE_TIME }, new int[] { 1 }),
                new BaseCharacterFace(CharacterFaceData.PLAYER_HIT_FACE_ID, CharacterFaceData.NPC_HIT_FACE_PRIORITY, NPC_01_Data.NPC_HIT_FACE_TIME, NPC_01_Data.NPC_HIT_FACE_UV_LIST, 0, NPC_01_Data.NPC_HIT_FACE_SEQUENCE_TIME, NPC_01_Data.NPC_HIT_FACE_SEQUENCE_ID),
                new BaseCharacterFace(CharacterFaceData.PLAYER_DIE_FACE_ID, CharacterFaceData.NPC_DIE_FACE_PRIORITY, 0f, NPC_01_Data.NPC_DIE_FACE_UV_LIST, 0, null, null),
            }, 0, face);
            _haltParticle = new HaltParticle(_transform);
            _haltParticle.Stop();
            _weaponStates = new BasePlayerState[slotWeaponIDs.Length];
            for (int i = 0; i < slotWeaponIDs.Length; i++)
            {
                _weaponStates[i] = CreateWeaponState(slotWeaponIDs[i], i);
            }
        }

        /// <summary>
        /// The fist (FIST_C, the id of an empty or locked slot) and the near weapons have states; every
        /// gun gets PlayerWithNull.
        /// </summary>
        private BasePlayerState CreateWeaponState(int weaponID, int slot)
        {
            Animation animation = _view.animation;
            if (weaponID == WeaponGeneralLogicData.FIST_C) return new PlayerWithFist_C(animation, _transform, this, null, slot, 0);
            if (weaponID == WeaponGeneralLogicData.NEAR_A) return new PlayerWithNear_A(animation, _transform, this, null, slot, 0);
            if (weaponID == WeaponGeneralLogicData.NEAR_B) return new PlayerWithNear_B(animation, _transform, this, null, slot, 0);
            if (weaponID == WeaponGeneralLogicData.NEAR_C) return new PlayerWithNear_C(animation, _transform, this, null, slot, 0);
            return new PlayerWithNull(animation, _transform, this, slot, weaponID);
        }

        /// <summary>A sound prefab's source, or null when the prefab is not there.</summary>
        internal static AudioSource LoadSound(string path)
        {
            var prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
            return prefab == null ? null : (AudioSource)Object.Instantiate(prefab).GetComponent(typeof(AudioSource));
        }

        /// <summary>Plays a sound prefab once; its object goes when the clip has played.</summary>
        internal static void PlaySound(string path)
        {
            AudioSource sound = AudioGeneralLogic.IsSoundMute() ? null : LoadSound(path);
            if (sound == null)
            {
                return;
            }
            sound.Play();
            Object.Destroy(sound.gameObject, Mathf.Max(1f, sound.clip?.length ?? 0f));
        }

        public virtual bool IsLocal()
        {
            return _isLocal;
        }

        public virtual bool IsPvP()
        {
            return _isPvP;
        }

        public virtual IController GetController()
        {
            return _controller;
        }

        public virtual CharacterFaceManager GetFaceManager()
        {
            return _faceManager;
        }

        public virtual CVManager GetCVManager()
        {
            return _cvManager;
        }

        public virtual BasePlayerState GetCurrentWeaponState()
        {
            return _weaponStates[_currentSlot];
        }

        public virtual Vector3 GetPosition()
        {
            return _transform.position;
        }

        public virtual bool IsFaceLeft()
        {
            return _isFaceLeft;
        }

        public virtual float GetHP()
        {
            return _hp.GetValue();
        }

        public virtual bool IsDied()
        {
            return _isDied;
        }

        /// <summary>An NPC attacked it within the last UNDER_ATTACK_TIME seconds.</summary>
        public virtual bool IsUnderAttacking()
        {
            return _underAttackTimeLeft > 0;
        }

        /// <summary>It was hit in the frame before this one.</summary>
        public virtual bool JustOnHit()
        {
            return _justOnHit;
        }

        /// <summary>Where the other side says its player is, the way it faces and its HP.</summary>
        public virtual void SetRemoteState(float x, float z, bool faceLeft, float hp)
        {
            _isFaceLeft = faceLeft;
            _transform.localScale = new Vector3(faceLeft ? -1 : 1, 1, 1);
            SetPosition(new Vector3(x, 0, z));
            _hp.SetValue(Mathf.Min(hp, _hp.GetMaxValue()));
            _isDied = _hp.IsEmpty();
        }

        public virtual void Core()
        {
            _justOnHit = _hitThisFrame;
            _hitThisFrame = false;
            if (_underAttackTimeLeft > 0)
            {
                _underAttackTimeLeft -= Time.deltaTime;
            }
            (_controller as TouchController)?.Core();
            _haltParticle.Core();
            if (_haltTimeLeft > 0 && !MonoBasicLevel.levelManager.IsPause())
            {
                // Halted: the player neither moves nor fights until the freeze is over.
                _haltTimeLeft -= Time.deltaTime;
                if (_haltTimeLeft <= 0)
                {
                    _haltParticle.Stop();
                }
                _faceManager.Core();
                return;
            }
            if (!_isDied && !MonoBasicLevel.levelManager.IsPause())
            {
                for (int slot = 0; slot < _weaponStates.Length; slot++)
                {
                    if (slot != _currentSlot && _controller.GetButtonStateByID(slot + 1) == GlobalVars.BUTTON_DOWN)
                    {
                        _currentSlot = slot;
                        _weaponStates[slot].ReadyWeapon();
                    }
                }
            }
            _weaponStates[_currentSlot].Core();
            _faceManager.Core();
        }

        /// <summary>One frame of running at angle degrees (0 is right, 90 deeper into the level).</summary>
        public virtual void Move(int angle)
        {
            float rad = angle * Mathf.Deg2Rad, step = PlayerData.MOVE_SPEED * Time.deltaTime;
            float cos = Mathf.Cos(rad);
            if (Mathf.Abs(cos) > 0.1f)
            {
                _isFaceLeft = cos < 0;
                _transform.localScale = new Vector3(_isFaceLeft ? -1 : 1, 1, 1);
            }
            Vector3 p = GetPosition();
            SetPosition(new Vector3(p.x + cos * step, 0, p.z + Mathf.Sin(rad) * step));
        }

        /// <summary>On the ground, within the walkable depth and right of the level's start.</summary>
        private void SetPosition(Vector3 p)
        {
            float z = Mathf.Clamp(p.z, PlayerData.MIN_Z, PlayerData.MAX_Z);
            _transform.position = new Vector3(Mathf.Max(0, p.x), z * LevelConstants.Z_Y_RATIO, z);
        }

        /// <summary>A halt elite froze the player for HALT_FREEZE_TIME, with its effect.</summary>
        public virtual void SetHalt()
        {
            if (_isDied)
            {
                return;
            }
            if (!_isLocal)
            {
                MonoBasicLevel.levelManager.SendToOthers("Halt");
                return;
            }
            _haltTimeLeft = NPCData.HALT_FREEZE_TIME;
            _haltParticle.Act();
        }

        /// <summary>An infinite buff of InfiniteBuffMeta's types, of the given ratio (a count for lives).</summary>
        public virtual void AddInfiniteBuff(int buffType, float ratio)
        {
            if (buffType == InfiniteBuffMeta.HP_BUFF_TYPE) _hpBuff += ratio;
            else if (buffType == InfiniteBuffMeta.AMMO_BUFF_TYPE) { _ammoBuff += ratio; _ammoRatioBuff += ratio; }
            else if (buffType == InfiniteBuffMeta.ATK_BUFF_TYPE) _atkBuff += ratio;
            else if (buffType == InfiniteBuffMeta.LIFE_BUFF_TYPE) _lifeBuff += (int)ratio;
            else throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
        }

        /// <summary>
        /// The buffs take effect: waiting HP and ammo are given, and the weapons' attack and ammo
        /// ratios are set from their base; after a revive only the ratios are set again.
        /// </summary>
        public virtual void BuffTakeEffects(bool afterRevive)
        {
            if (!afterRevive)
            {
                Heal(_hpBuff);
                foreach (BasePlayerState state in _weaponStates) state.IncreaseAmmoByRatio(_ammoBuff);
                _hpBuff = _ammoBuff = 0;
            }
            foreach (BasePlayerState state in _weaponStates)
            {
                state.SetInfiniteBuff(_ammoRatioBuff, _atkBuff);
            }
        }

        public virtual int GetLifeBuff()
        {
            return _lifeBuff;
        }

        /// <summary>How many times the player was revived in this level.</summary>
        public virtual int GetReviveTime()
        {
            return _reviveTime;
        }

        /// <summary>Revives the player with its effect and sound; a life from the infinite buffs pays for a free one.</summary>
        public virtual void PlayRevive(bool isFree)
        {
            if (isFree)
            {
                _lifeBuff--;
            }
            _reviveTime++;
            Revive();
            BuffTakeEffects(true);
            PlaySound(AudioData.REVIVE_EFFECT_SOUND_RESOURCE_PATH);
        }

        public virtual void BeAttack(float attackValue)
        {
            if (_isDied)
            {
                return;
            }
            if (!_isLocal)
            {
                // The other side's player: its own side takes the damage.
                MonoBasicLevel.levelManager.SendToOthers("PlayerHit", attackValue);
                return;
            }
            _hp.DecreaseValueSafe(attackValue);
            _hitThisFrame = true;
            _underAttackTimeLeft = PlayerData.UNDER_ATTACK_TIME;
            if (_isLocal)
            {
                ControllerRumble.OnPlayerDamaged(attackValue / _hp.GetMaxValue(), _hp.IsEmpty());
            }
            if (_hp.IsEmpty())
            {
                _isDied = true;
                _weaponStates[_currentSlot].SetDied();
                MonoBasicLevel.levelManager.OnPlayerDied(this);
            }
        }

        public virtual void BeAttackWithRetreat(float attackValue, int retreatDistance, float retreatRadian)
        {
            Vector3 p = GetPosition();
            SetPosition(new Vector3(p.x + retreatDistance * Mathf.Cos(retreatRadian), 0, p.z + retreatDistance * Mathf.Sin(retreatRadian)));
            BeAttack(attackValue);
        }

        /// <summary>Part of the damage the player dealt comes back as HP.</summary>
        public virtual void ActLeech(float damage)
        {
            if (!_isDied)
            {
                _hp.IncreaseValueSafe(damage * PlayerData.LEECH_RATIO);
            }
        }

        public virtual void Heal(float ratio)
        {
            if (!_isDied)
            {
                _hp.IncreaseRatioSafe(ratio);
            }
        }

        /// <summary>Back with full HP where it fell.</summary>
        public virtual void Revive()
        {
            _hp.SetValue(_hp.GetMaxValue());
            _isDied = false;
            foreach (BasePlayerState state in _weaponStates)
            {
                state.Reset(GetPosition(), _isFaceLeft);
            }
            _faceManager.Reset();
        }

        public virtual void AddAttackNPC(BaseNPC aNPC)
        {
            _attackNPCList.Add(aNPC);
        }

        public virtual void RemoveAttackNPC(BaseNPC aNPC)
        {
            _attackNPCList.Remove(aNPC);
        }

        public virtual int GetAttackCollisionRadius()
        {
            return PlayerData.COLLISION_RADIUS;
        }

        public virtual int GetCollisionRadius()
        {
            return PlayerData.COLLISION_RADIUS;
        }

        public virtual int GetRuntimeID()
        {
            return _runtimeID;
        }

        public virtual bool IsAvaiable()
        {
            return !_isDied;
        }
    }
}
