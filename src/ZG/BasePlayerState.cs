using System;
using System.Collections.Generic;

namespace ZG
{
    /// <summary>
    /// The base of the player's weapon states: the state the weapon puts the player in (standby,
    /// run, die), movement from the controller, the weapon's sounds, and the searches its attacks
    /// use: the nearest target on the shoot line and every NPC in the attack fan. The player holds
    /// one state per equipped slot; the state of the current slot runs each frame.
    /// </summary>
    [Serializable]
    public class BasePlayerState
    {
        [NonSerialized] public static int STANDBY = 0;
        [NonSerialized] public static int RUN = 1;
        [NonSerialized] public static int DIE = 2;
        /// <summary>Seconds between blinks at most; the next blink comes after a random part of it.</summary>
        [NonSerialized] public static float FLAP_EYE_CYCLE = 4.0f;
        /// <summary>The chance that a blink is the second kind.</summary>
        [NonSerialized] public static float FLAP2_EYE_POSS = 0.3f;
        // The indices of the sounds this base puts in _soundList (the empty sound, which no weapon here
        // plays, at 1); the weapons add theirs after them.
        [NonSerialized] protected static int WEAPON_READY_SOUND = 0;
        [NonSerialized] protected static int WEAPON_FIRE_SOUND = 2;

        protected Animation _playerAnimation;
        protected Transform _playerTransform;
        protected BasicPlayer _basicPlayer;
        protected int _weaponControlID;
        protected int _weaponID;
        protected List<AudioSource> _soundList = new List<AudioSource>();
        protected int _currentState;
        protected float _flapEyeLeftTime;
        protected bool _onReadyWeapon;

        protected BasePlayerState()
        {
        }

        public BasePlayerState(Animation playerAnimation, Transform playerTransform, BasicPlayer basicPlayer, int weaponControlID, int weaponID)
        {
            Init(playerAnimation, playerTransform, basicPlayer, weaponControlID, weaponID);
        }

        protected void Init(Animation playerAnimation, Transform playerTransform, BasicPlayer basicPlayer, int weaponControlID, int weaponID)
        {
            _playerAnimation = playerAnimation;
            _playerTransform = playerTransform;
            _basicPlayer = basicPlayer;
            _weaponControlID = weaponControlID;
            _weaponID = weaponID;
            _currentState = STANDBY;
            _soundList.Add(BasicPlayer.LoadSound(AudioData.WEAPON_READY_SOUND_RESOURCE_PATH));
            _soundList.Add(BasicPlayer.LoadSound(AudioData.WEAPON_EMPTY_SOUND_RESOURCE_PATH));
            _soundList.Add(BasicPlayer.LoadSound(AudioData.WEAPON_FIRE_SOUND_RESOURCE_PATH[weaponID]));
        }

        public virtual void InitAnimation()
        {
        }

        /// <summary>Moves the player while the controller's stick is held, otherwise stands by.</summary>
        public virtual void Core()
        {
            if (_currentState == DIE || MonoBasicLevel.levelManager.IsPause())
            {
                return;
            }
            IController controller = _basicPlayer.GetController();
            if (controller.IsMoving() && !MonoBasicLevel.levelManager.IsEnd())
            {
                _currentState = RUN;
                _basicPlayer.Move(controller.GetMoveAngle());
            }
            else
            {
                _currentState = STANDBY;
            }
        }

        /// <summary>The player switched to this weapon: the next frame plays its ready animation instead of attacking.</summary>
        public virtual void ReadyWeapon()
        {
            _onReadyWeapon = true;
            PlaySoundByID(WEAPON_READY_SOUND);
        }

        public virtual int GetAmmoMax()
        {
            return 0;
        }

        public virtual int GetAmmo()
        {
            return 0;
        }

        public virtual void IncreaseAmmo(int value)
        {
        }

        public virtual void IncreaseAmmoByRatio(float ratio)
        {
        }

        public virtual void SetInfiniteBuff(float ammoBuff, float atkBuff)
        {
        }

        /// <summary>Back on its feet at pos after a revive.</summary>
        public virtual void Reset(Vector3 pos, bool isFaceLeft)
        {
            _currentState = STANDBY;
            _onReadyWeapon = false;
            _playerAnimation.Stop();
        }

        public virtual void SetDied()
        {
            _currentState = DIE;
        }

        /// <summary>The other player nearest on the shoot line, within reach of its collision radius.</summary>
        protected BasicPlayer NearestEnemyOnShootLine(float degree)
        {
            BasicPlayer remote = MonoBasicLevel.levelManager.GetRemotePlayer();
            if (remote == null || remote == _basicPlayer || !remote.IsAvaiable())
            {
                return null;
            }
            return OnShootLine(remote.GetPosition(), remote.GetCollisionRadius(), degree) >= 0 ? remote : null;
        }

        /// <summary>
        /// Every NPC in the fan: those nearer than innerRadius all around, and those nearer than
        /// outerRadius within halfRadian of the way the player faces. Dying NPCs are left out.
        /// </summary>
        protected List<BaseNPC> AllNPCOnFan(float halfRadian, float innerRadius, float outerRadius)
        {
            var list = new List<BaseNPC>();
            Vector3 p = _playerTransform.position;
            float facing = _basicPlayer.IsFaceLeft() ? Mathf.PI : 0f;
            foreach (BaseNPC npc in MonoBasicLevel.levelManager.GetNPCList())
            {
                if (npc.IsDying())
                {
                    continue;
                }
                Vector3 n = npc.GetPosition();
                float distance = Vector2.Distance(new Vector2(p.x, p.z), new Vector2(n.x, n.z));
                float angle = Mathf.Abs(DeltaAngle(Mathf.Atan2(n.z - p.z, n.x - p.x), facing));
                if (distance <= innerRadius || (distance <= outerRadius && angle <= halfRadian))
                {
                    list.Add(npc);
                }
            }
            return list;
        }

        protected BaseContainer NearestContainerOnShootLine(float degree)
        {
            return NearestOnShootLine(MonoBasicLevel.levelManager.GetContainerList(), degree);
        }

        protected BaseBarrier NearestBarrierOnShootLine(float degree)
        {
            return NearestOnShootLine(MonoBasicLevel.levelManager.GetBarrierList(), degree);
        }

        protected DefendTarget NearestDefendTargetOnShootLine(float degree)
        {
            return NearestOnShootLine(MonoBasicLevel.levelManager.GetDefendTargetList(), degree);
        }

        private T NearestOnShootLine<T>(List<T> objects, float degree) where T : class, ICollision
        {
            T nearest = null;
            float best = float.MaxValue;
            foreach (T o in objects)
            {
                float along = OnShootLine(o.GetPosition(), o.GetCollisionRadius(), degree);
                if (along >= 0 && along < best)
                {
                    best = along;
                    nearest = o;
                }
            }
            return nearest;
        }

        /// <summary>
        /// How far along the shoot line (from the player, at degree in the x-z plane) the point lies,
        /// or -1 when it is behind the player or farther than radius from the line.
        /// </summary>
        private float OnShootLine(Vector3 point, float radius, float degree)
        {
            Vector3 p = _playerTransform.position;
            float dx = point.x - p.x, dz = point.z - p.z;
            float along = dx * Mathf.Cos(degree) + dz * Mathf.Sin(degree);
            float across = Mathf.Abs(-dx * Mathf.Sin(degree) + dz * Mathf.Cos(degree));
            return along >= 0 && across <= radius ? along : -1;
        }

        private static float DeltaAngle(float a, float b)
        {
            float d = (a - b) % (2 * Mathf.PI);
            if (d > Mathf.PI) d -= 2 * Mathf.PI;
            if (d < -Mathf.PI) d += 2 * Mathf.PI;
            return d;
        }

        protected bool IsCritical(float criticalRate)
        {
            return Random.value < criticalRate;
        }

        /// <summary>
        /// offset is the target's x less the player's: a target on the side the player turns its back
        /// on is always missed, one in front with the chance maxMissRate.
        /// </summary>
        protected bool IsMissing(float offset, float maxMissRate)
        {
            if ((offset < 0) != _basicPlayer.IsFaceLeft())
            {
                return true;
            }
            return Random.value < maxMissRate;
        }

        protected void PlaySoundByID(int soundID)
        {
            AudioSource sound = _soundList[soundID];
            if (sound != null && !AudioGeneralLogic.IsSoundMute())
            {
                sound.time = 0;
                sound.Play();
            }
        }
    }
}
