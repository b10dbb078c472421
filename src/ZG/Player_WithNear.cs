/*
 * Melee weapon states for a player. Each frame, Core runs the base logic unless a swing freeze is
 * active, then counts down timers. It then calls UpdateShoot to start and later resolve swings,
 * and UpdateAnimation to drive the Unity Animation layers and faces. A button press starts the
 * cooldown, the freeze and a trigger delay; only when the trigger timer drops below zero is one
 * target chosen on the facing side and damaged, with miss and critical rolls. The A, B and C
 * subclasses fill the stat and animation-name fields from their data tables, then call Init, which
 * scales CD, records the base attack and sets up sounds and animation layers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZG
{
    /// <summary>
    /// Shared melee logic: the stat fields are plain protected fields filled by a subclass, and the
    /// timers are counted down by Time.deltaTime in Core and UpdateShoot.
    /// </summary>
    [Serializable]
    public class PlayerWithNear : BasePlayerState
    {
        /// <summary>
        /// Scales the camera shake range for an empty swing in ShowGunFireEffect; 0.25 gives a
        /// quarter of CAMERA_SHAKE_RANGE.
        /// </summary>
        [NonSerialized]
        public static float HIT_EMPTY_RATIO = 0.25F;
        /// <summary>
        /// True only during the frame a swing starts: UpdateShoot clears it on every call and sets
        /// it on an accepted press, and UpdateAnimation reads it to restart the swing clip.
        /// </summary>
        protected bool _onShoot;
        /// <summary>
        /// Seconds until the next swing may start; it keeps falling below zero while idle, and any
        /// value at or under zero lets a press through.
        /// </summary>
        protected float _CDTimeLeft;
        /// <summary>
        /// While positive, Core skips base.Core and holds the state at STANDBY unless the player is
        /// dead.
        /// </summary>
        protected float _shootFreezeTimeLeft;
        /// <summary>
        /// Delay before a started swing deals damage; a negative value means no swing is pending,
        /// and the hit resolves on the frame the value crosses from zero or above to below zero.
        /// </summary>
        protected float _attackTriggerTimeLeft;
        protected string STANDBY_ANI;
        protected string RUN_ANI;
        protected string STANDBY_SHOOT;
        protected string STANDBY_HIT;
        protected string RUN_HIT;
        protected string STANDBY_READY_WEAPON;
        protected string RUN_READY_WEAPON;
        protected string DIE_ANI;
        /// <summary>
        /// Current damage value; SetInfiniteBuff rewrites it from _baseAttack.
        /// </summary>
        protected int ATTACK;
        protected float CD;
        protected float ATTACK_TRIGGER_TIME;
        protected float ANIMATION_CD;
        protected float SHOOT_FREEZE_TIME;
        protected float CRITICAL_RATE;
        protected float MAX_MISS_RATE;
        protected int SHOOT_RAND_ANGLE;
        protected int RETREAT_DISTANCE;
        protected float ATTACK_RADIUS;
        protected float ATTACK_HALF_DEGREE;
        protected float ATTACK_INNER_FACTOR;
        protected float CAMERA_SHAKE_TIME;
        protected float CAMERA_SHAKE_RANGE;
        /// <summary>
        /// Sound IDs passed to PlaySoundByID for the second hit sound and for the empty swing.
        /// </summary>
        [NonSerialized]
        protected static int WEAPON_FIRE_SOUND_2 = 3;
        [NonSerialized]
        protected static int WEAPON_WAVE_SOUND = 4;
        /// <summary>
        /// ATTACK as it was when Init ran, kept so buffs are computed from the unbuffed value.
        /// </summary>
        protected int _baseAttack;

        /// <summary>
        /// Leaves every stat at its default; the A, B and C constructors chain to this implicitly
        /// and then call Init themselves.
        /// </summary>
        protected PlayerWithNear() : base()
        {

        }

        /// <summary>
        /// Subclasses set their stat fields before calling Init, because Init reads CD and
        /// ATTACK. This constructor leaves them at their defaults.
        /// </summary>
        public PlayerWithNear(Animation playerAnimation, Transform playerTransform, BasicPlayer basicPlayer, GameObject gunFireView, int weaponControlID, int weaponID) : this()
        {
            Init(playerAnimation, playerTransform, basicPlayer, gunFireView, weaponControlID, weaponID);
        }

        /// <summary>
        /// Order matters: the base Init runs first with the weapon ID, before _weaponID and
        /// _basicPlayer are read here, and CD is scaled before InitAnimation derives the swing
        /// speed from it. Example: CD 0.8 with NEAR_CD_RATIO 0.5 becomes 0.4, and ANIMATION_CD 0.6
        /// then plays the wind-up at 1.5 speed.
        /// </summary>
        protected void Init(Animation playerAnimation, Transform playerTransform, BasicPlayer basicPlayer, GameObject gunFireView, int weaponControlID, int weaponID)
        {
            Init(playerAnimation, playerTransform, basicPlayer, weaponControlID, weaponID);
            AudioSource hitSound;
            // NEAR_C gets the stick hit sound; every other melee weapon gets the blade one.
            if (_weaponID == WeaponGeneralLogicData.NEAR_C)
            {
                hitSound = (AudioSource)Object.Instantiate(Resources.Load(AudioData.STICK_HIT_2_SOUND_RESOURCE_PATH) as GameObject).GetComponent(typeof(AudioSource));
            }
            else
            {
                hitSound = (AudioSource)Object.Instantiate(Resources.Load(AudioData.BLADE_HIT_2_SOUND_RESOURCE_PATH) as GameObject).GetComponent(typeof(AudioSource));
            }
            // The hit sound is appended before the wave sound, and both are set to play once per
            // trigger.
            hitSound.loop = false;
            _soundList.Add(hitSound);
            AudioSource waveSound = (AudioSource)Object.Instantiate(Resources.Load(AudioData.NEAR_WAVE_SOUND_RESOURCE_PATH) as GameObject).GetComponent(typeof(AudioSource));
            waveSound.loop = false;
            _soundList.Add(waveSound);
            // Timers start idle. The trigger timer starts at -0.1 rather than 0, because 0 would
            // pass the >= 0 test in UpdateShoot and resolve a hit on the first frame.
            _onShoot = false;
            // Scaled here only and not in Reset, so the ratio is applied once per instance.
            CD *= _basicPlayer.NEAR_CD_RATIO;
            _CDTimeLeft = 0;
            _shootFreezeTimeLeft = 0;
            _attackTriggerTimeLeft = -0.1F;
            // Captured after the subclass set ATTACK and before any buff, as the base for
            // SetInfiniteBuff.
            _baseAttack = ATTACK;
            InitAnimation();
        }

        /// <summary>
        /// Recomputes from _baseAttack, so repeated calls replace the buff rather than stack it;
        /// ammoBuff has no effect here. Example: base 33 with atkBuff 0.1 gives 36.3, truncated by
        /// the cast to 36.
        /// </summary>
        public override void SetInfiniteBuff(float ammoBuff, float atkBuff)
        {
            ATTACK = (int)(_baseAttack * (1.0F + atkBuff));
        }

        /// <summary>
        /// Gives each clip a layer and blend mode so the swing, hit and ready clips add on top of
        /// the standby or run loop. The death clip, on layer 10 with Blend, overrides them and
        /// holds its last frame under ClampForever. Every clip name must exist in _playerAnimation.
        /// </summary>
        public override void InitAnimation()
        {
            _playerAnimation[STANDBY_SHOOT].layer = 5;
            // Speeds the swing so its wind-up fits the cooldown; UpdateAnimation re-applies this
            // ratio for the first 70% of the clip.
            _playerAnimation[STANDBY_SHOOT].speed = ANIMATION_CD / CD;
            _playerAnimation[STANDBY_SHOOT].blendMode = AnimationBlendMode.Additive;
            _playerAnimation[STANDBY_HIT].layer = 1;
            _playerAnimation[STANDBY_HIT].blendMode = AnimationBlendMode.Additive;
            _playerAnimation[STANDBY_HIT].speed = 1.5F;
            _playerAnimation[RUN_HIT].layer = 1;
            _playerAnimation[RUN_HIT].blendMode = AnimationBlendMode.Additive;
            _playerAnimation[RUN_HIT].speed = 2.0F;
            _playerAnimation[STANDBY_READY_WEAPON].layer = 2;
            _playerAnimation[STANDBY_READY_WEAPON].blendMode = AnimationBlendMode.Blend;
            _playerAnimation[RUN_READY_WEAPON].layer = 1;
            _playerAnimation[RUN_READY_WEAPON].blendMode = AnimationBlendMode.Additive;
            _playerAnimation[DIE_ANI].wrapMode = WrapMode.ClampForever;
            _playerAnimation[DIE_ANI].layer = 10;
            _playerAnimation[DIE_ANI].blendMode = AnimationBlendMode.Blend;
            // Starts the blink countdown at a random point within the cycle.
            _flapEyeLeftTime = Random.value * BasePlayerState.FLAP_EYE_CYCLE;
        }

        /// <summary>
        /// The freeze check runs twice: first to skip base.Core, then again after UpdateShoot. A
        /// press accepted this frame sets a new freeze, and the state must already be STANDBY when
        /// UpdateAnimation reads it, since a swing starting in RUN throws there; this relies on
        /// SHOOT_FREEZE_TIME being positive.
        /// </summary>
        public override void Core()
        {
            if (_shootFreezeTimeLeft > 0)
            {
                if (_currentState != BasePlayerState.DIE)
                {
                    _currentState = BasePlayerState.STANDBY;
                }
            }
            else
            {
                base.Core();
            }
            // While paused, no timer counts down and no animation is updated.
            if (!MonoBasicLevel.levelManager.IsPause())
            {
                if (_shootFreezeTimeLeft > 0)
                {
                    _shootFreezeTimeLeft -= Time.deltaTime;
                }
                // Swings are started and resolved only while IsStart() returns false.
                if (!MonoBasicLevel.levelManager.IsStart())
                {
                    UpdateShoot();
                }
                if (_shootFreezeTimeLeft > 0 && _currentState != BasePlayerState.DIE)
                {
                    _currentState = BasePlayerState.STANDBY;
                }
                UpdateAnimation();
            }
        }

        /// <summary>
        /// A melee weapon reports a fixed 1 of 1 ammo, and both increase calls are ignored.
        /// </summary>
        public override int GetAmmoMax()
        {
            return 1;
        }

        public override int GetAmmo()
        {
            return 1;
        }

        public override void IncreaseAmmo(int value)
        {

        }

        public override void IncreaseAmmoByRatio(float ratio)
        {

        }

        /// <summary>
        /// Once dead, only the death branch runs; otherwise the base loop is chosen first, then the
        /// additive swing, hit and ready clips are layered over it from the one-frame flags.
        /// </summary>
        private void UpdateAnimation()
        {
            if (_currentState == BasePlayerState.DIE)
            {
                // Checked so the death clip starts once and then holds, instead of restarting
                // every frame.
                if (!_playerAnimation.IsPlaying(DIE_ANI))
                {
                    _playerAnimation.Stop();
                    _playerAnimation.Play(DIE_ANI);
                    _basicPlayer.GetFaceManager().PlayFace(CharacterFaceData.PLAYER_DIE_FACE_ID);
                }
            }
            else
            {
                if (_currentState == BasePlayerState.STANDBY)
                {
                    _playerAnimation.CrossFade(STANDBY_ANI);
                }
                else if (_currentState == BasePlayerState.RUN)
                {
                    if (_playerAnimation.IsPlaying(STANDBY_READY_WEAPON))
                    {
                        _playerAnimation.Stop(STANDBY_READY_WEAPON);
                    }
                    // The standby ready clip is cut first so it does not blend into running, and a
                    // zero fade switches to the run loop at once.
                    _playerAnimation.CrossFade(RUN_ANI, 0.0F);
                }
                // When the blink timer drops below zero it is re-rolled within FLAP_EYE_CYCLE and
                // one blink face plays, the second one with probability FLAP2_EYE_POSS.
                if (_flapEyeLeftTime >= 0)
                {
                    _flapEyeLeftTime -= Time.deltaTime;
                }
                else
                {
                    _flapEyeLeftTime = Random.value * BasePlayerState.FLAP_EYE_CYCLE;
                    if (Random.value < BasePlayerState.FLAP2_EYE_POSS)
                    {
                        _basicPlayer.GetFaceManager().PlayFace(CharacterFaceData.PLAYER_FLAP2_FACE_ID);
                    }
                    else
                    {
                        _basicPlayer.GetFaceManager().PlayFace(CharacterFaceData.PLAYER_FLAP1_FACE_ID);
                    }
                }
                if (_basicPlayer.IsUnderAttacking())
                {
                    // The run loop plays at 2.5 while under attack and returns to 1.3 otherwise.
                    _playerAnimation[RUN_ANI].speed = 2.5F;
                    _basicPlayer.GetFaceManager().PlayFace(CharacterFaceData.PLAYER_HIT_FACE_ID);
                }
                else
                {
                    _playerAnimation[RUN_ANI].speed = 1.3F;
                    // normalizedTime reaches 1 after one full pass of the standby hit clip, and
                    // the clip is stopped then.
                    if (_playerAnimation.IsPlaying(STANDBY_HIT) && _playerAnimation[STANDBY_HIT].normalizedTime >= 1.0F)
                    {
                        _playerAnimation.Stop(STANDBY_HIT);
                    }
                }
                if (_onShoot)
                {
                    // Each new swing rewinds the clip to 0.02 s, so a swing started during another
                    // one begins again without a second Play call.
                    if (_currentState == BasePlayerState.STANDBY)
                    {
                        if (_playerAnimation.IsPlaying(STANDBY_SHOOT))
                        {
                            _playerAnimation[STANDBY_SHOOT].time = 0.02F;
                        }
                        else
                        {
                            _playerAnimation.Play(STANDBY_SHOOT);
                            _playerAnimation[STANDBY_SHOOT].time = 0.02F;
                        }
                    }
                    else if (_currentState == BasePlayerState.RUN)
                    {
                        // Reached only if a swing starts while the state is still RUN; see the
                        // freeze handling in Core.
                        throw new System.Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
                    }
                }
                if (_playerAnimation.IsPlaying(STANDBY_SHOOT))
                {
                    // The first 70% of the clip follows the cooldown ratio and the rest plays at
                    // normal speed. Example: ANIMATION_CD 0.6 and CD 0.4 give 1.5 until
                    // normalizedTime passes 0.7.
                    if (_playerAnimation[STANDBY_SHOOT].normalizedTime > 0.7F)
                    {
                        _playerAnimation[STANDBY_SHOOT].speed = 1.0F;
                    }
                    else
                    {
                        _playerAnimation[STANDBY_SHOOT].speed = ANIMATION_CD / CD;
                    }
                }
                // The hit clip is chosen to match the current loop, and a hit clip already playing
                // is not restarted.
                if (_basicPlayer.JustOnHit())
                {
                    if (_currentState == BasePlayerState.STANDBY)
                    {
                        if (!_playerAnimation.IsPlaying(STANDBY_HIT))
                        {
                            _playerAnimation.Play(STANDBY_HIT);
                        }
                    }
                    else if (_currentState == BasePlayerState.RUN)
                    {
                        if (!_playerAnimation.IsPlaying(RUN_HIT))
                        {
                            _playerAnimation.Play(RUN_HIT);
                        }
                    }
                    _basicPlayer.GetFaceManager().PlayFace(CharacterFaceData.PLAYER_HIT_FACE_ID);
                }
                // The flag is consumed here, so the ready clip starts once per request; while it
                // is set, UpdateShoot refuses new swings.
                if (_onReadyWeapon)
                {
                    _onReadyWeapon = false;
                    if (_currentState == BasePlayerState.STANDBY)
                    {
                        if (!_playerAnimation.IsPlaying(STANDBY_READY_WEAPON))
                        {
                            _playerAnimation.Play(STANDBY_READY_WEAPON);
                        }
                    }
                    else if (_currentState == BasePlayerState.RUN)
                    {
                        if (!_playerAnimation.IsPlaying(RUN_READY_WEAPON))
                        {
                            _playerAnimation.Play(RUN_READY_WEAPON);
                            _playerAnimation[RUN_READY_WEAPON].time = 0.02F;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works in two phases: a press starts the cooldown, freeze and trigger timers, and on a
        /// later frame, when the trigger timer goes negative, one target is picked and damaged.
        /// Example: ATTACK_TRIGGER_TIME 0.2 at 60 frames per second resolves the hit about 12
        /// frames after the press.
        /// </summary>
        private void UpdateShoot()
        {
            if (_currentState != BasePlayerState.DIE)
            {
                _CDTimeLeft -= Time.deltaTime;
                _onShoot = false;
                // The attack button ID is the weapon control ID plus one; a swing is refused while
                // the weapon is being readied or while the cooldown is above zero.
                if (_basicPlayer.GetController().GetButtonStateByID(_weaponControlID + 1) == GlobalVars.BUTTON_DOWN && !_onReadyWeapon && _CDTimeLeft <= 0)
                {
                    _CDTimeLeft = CD;
                    _shootFreezeTimeLeft = SHOOT_FREEZE_TIME;
                    _attackTriggerTimeLeft = ATTACK_TRIGGER_TIME;
                    _onShoot = true;
                }
                if (_attackTriggerTimeLeft >= 0)
                {
                    _attackTriggerTimeLeft -= Time.deltaTime;
                    if (_attackTriggerTimeLeft < 0)
                    {
                        // Random.Range with int arguments excludes the upper bound, so the spread
                        // is whole degrees from -SHOOT_RAND_ANGLE to SHOOT_RAND_ANGLE - 1,
                        // converted to radians.
                        float shootAngle = Random.Range(-SHOOT_RAND_ANGLE, SHOOT_RAND_ANGLE) * (Mathf.PI / 180.0F);
                        float shootAngleY = shootAngle * LevelConstants.Z_Y_RATIO;
                        // Facing left mirrors the angle about the vertical axis and keeps it
                        // within -π to π: 10 degrees becomes 170, -10 becomes -170, and 0 becomes
                        // -π.
                        if (_basicPlayer.IsFaceLeft())
                        {
                            if (shootAngle > 0)
                            {
                                shootAngle = Mathf.PI - shootAngle;
                                shootAngleY = Mathf.PI - shootAngleY;
                            }
                            else
                            {
                                shootAngle = -Mathf.PI - shootAngle;
                                shootAngleY = -Mathf.PI - shootAngleY;
                            }
                        }
                        BasicPlayer enemy = null;
                        // Other players are candidates only in PvP with friendly fire on.
                        if (_basicPlayer.IsPvP() && MonoBasicLevel.levelManager.GetFrindlyFire())
                        {
                            enemy = NearestEnemyOnShootLine(shootAngle);
                        }
                        // The half-angle is converted to radians, and the other two arguments are
                        // ATTACK_INNER_FACTOR times ATTACK_RADIUS and ATTACK_RADIUS; the
                        // single-target kinds are looked up along the shoot angle.
                        List<BaseNPC> listNPC = AllNPCOnFan(ATTACK_HALF_DEGREE * (Mathf.PI / 180.0F), ATTACK_INNER_FACTOR * ATTACK_RADIUS, ATTACK_RADIUS);
                        BaseContainer container = NearestContainerOnShootLine(shootAngle);
                        BaseBarrier barrier = NearestBarrierOnShootLine(shootAngle);
                        DefendTarget defendTarget = NearestDefendTargetOnShootLine(shootAngle);
                        // A point two screen widths away on the facing side serves as the far
                        // limit for target selection.
                        float shootDis = GlobalVars.GetScreenWidth() * 2;
                        if (_basicPlayer.IsFaceLeft())
                        {
                            shootDis = -shootDis;
                        }
                        Vector3 effectForwardVec;
                        effectForwardVec = new Vector3();
                        effectForwardVec = _playerTransform.position;
                        effectForwardVec.x += Mathf.Abs(shootDis) * Mathf.Cos(shootAngle);
                        effectForwardVec.z += Mathf.Abs(shootDis) * Mathf.Sin(shootAngle);
                        effectForwardVec.y = effectForwardVec.z * LevelConstants.Z_Y_RATIO;
                        effectForwardVec -= _playerTransform.position;
                        // Candidates are tried in a fixed order: player, NPC fan, container,
                        // barrier, defend target. Each later one wins if its x is no farther ahead
                        // than the current target, so ties go to the later kind. Example facing
                        // right from x 0 with screen width 10: the limit is x 20, an enemy at 5
                        // becomes the target, then a container at 3 replaces it as type 3.
                        int targetType = 0;
                        Vector3 targetVec = _basicPlayer.GetPosition();
                        targetVec.x += shootDis;
                        if (enemy != null)
                        {
                            if ((_basicPlayer.IsFaceLeft() && enemy.GetPosition().x >= targetVec.x) || (!_basicPlayer.IsFaceLeft() && enemy.GetPosition().x <= targetVec.x))
                            {
                                targetVec = enemy.GetPosition();
                                targetType = 1;
                            }
                        }
                        // Any NPC in the fan moves the reference point to the player's own
                        // position, so a later container, barrier or defend target wins only if it
                        // is level with or behind the player.
                        if (listNPC.Count > 0)
                        {
                            targetVec = _playerTransform.position;
                            targetType = 2;
                        }
                        if (container != null)
                        {
                            if ((_basicPlayer.IsFaceLeft() && container.GetPosition().x >= targetVec.x) || (!_basicPlayer.IsFaceLeft() && container.GetPosition().x <= targetVec.x))
                            {
                                targetVec = container.GetPosition();
                                targetType = 3;
                            }
                        }
                        if (barrier != null)
                        {
                            if ((_basicPlayer.IsFaceLeft() && barrier.GetPosition().x >= targetVec.x) || (!_basicPlayer.IsFaceLeft() && barrier.GetPosition().x <= targetVec.x))
                            {
                                targetVec = barrier.GetPosition();
                                targetType = 4;
                            }
                        }
                        if (defendTarget != null)
                        {
                            if ((_basicPlayer.IsFaceLeft() && defendTarget.GetPosition().x >= targetVec.x) || (!_basicPlayer.IsFaceLeft() && defendTarget.GetPosition().x <= targetVec.x))
                            {
                                targetVec = defendTarget.GetPosition();
                                targetType = 5;
                            }
                        }
                        // The chosen target must lie within ATTACK_RADIUS on the x-z plane or the
                        // swing counts as empty; the NPC case always passes because its reference
                        // point is the player.
                        if (Vector2.Distance(new Vector2(_playerTransform.position.x, _playerTransform.position.z), new Vector2(targetVec.x, targetVec.z)) > ATTACK_RADIUS)
                        {
                            targetType = 0;
                        }
                        float hitDistance = 0;
                        // Damage is ATTACK times NEAR_ATK_RATIO times ATTACK_RATIO, doubled on a
                        // critical. Example: 50 with ratios 1.0 and 1.2 gives 60, or 120 on a
                        // critical.
                        switch (targetType)
                        {
                            case 0:
                                break;
                            case 1:
                                // Players get no miss roll, only the critical roll.
                                if (IsCritical(CRITICAL_RATE))
                                {
                                    enemy.BeAttack(ATTACK * _basicPlayer.NEAR_ATK_RATIO * 2.0F * _basicPlayer.ATTACK_RATIO);
                                }
                                else
                                {
                                    enemy.BeAttack(ATTACK * _basicPlayer.NEAR_ATK_RATIO * _basicPlayer.ATTACK_RATIO);
                                }
                                break;
                            case 2:
                                {
                                    // Each NPC in the fan gets its own miss, critical and slow
                                    // rolls.
                                    foreach (BaseNPC npc in listNPC)
                                    {
                                        Vector3 npcPos = npc.GetPosition();
                                        // Angle from the player to this NPC, passed to BeHit along
                                        // with RETREAT_DISTANCE.
                                        float direction = Mathf.Atan2(npcPos.z - _playerTransform.position.z, npcPos.x - _playerTransform.position.x);
                                        hitDistance = npcPos.x - _playerTransform.position.x;
                                        // A zero x offset is replaced by 1 or -1 according to
                                        // facing, so IsMissing never receives zero and the sign
                                        // still tells the side; the container, barrier and defend
                                        // cases repeat this.
                                        if (hitDistance == 0)
                                        {
                                            if (_basicPlayer.IsFaceLeft())
                                            {
                                                hitDistance = -1;
                                            }
                                            else
                                            {
                                                hitDistance = 1;
                                            }
                                        }
                                        if (!IsMissing(hitDistance, MAX_MISS_RATE))
                                        {
                                            if (IsCritical(CRITICAL_RATE))
                                            {
                                                npc.BeHit(_basicPlayer.IsFaceLeft(), ATTACK * _basicPlayer.NEAR_ATK_RATIO * 2.0F * _basicPlayer.ATTACK_RATIO, RETREAT_DISTANCE, direction, _basicPlayer);
                                                // The leech amount is twice the damage given to
                                                // BeHit.
                                                _basicPlayer.ActLeech((2 * ATTACK) * _basicPlayer.NEAR_ATK_RATIO * 2.0F * _basicPlayer.ATTACK_RATIO);
                                                if (Random.value < _basicPlayer.SLOW_NPC_DOWN_RATIO)
                                                {
                                                    npc.AddSlowBuff(_basicPlayer.SLOW_NPC_DOWN_SPEED_RATIO, _basicPlayer.CNT_RATIO);
                                                }
                                            }
                                            else
                                            {
                                                npc.BeHit(_basicPlayer.IsFaceLeft(), ATTACK * _basicPlayer.NEAR_ATK_RATIO * _basicPlayer.ATTACK_RATIO, RETREAT_DISTANCE, direction, _basicPlayer);
                                                _basicPlayer.ActLeech((2 * ATTACK) * _basicPlayer.NEAR_ATK_RATIO * _basicPlayer.ATTACK_RATIO);
                                                if (Random.value < _basicPlayer.SLOW_NPC_DOWN_RATIO)
                                                {
                                                    npc.AddSlowBuff(_basicPlayer.SLOW_NPC_DOWN_SPEED_RATIO, _basicPlayer.CNT_RATIO);
                                                }
                                            }
                                        }
                                        // Runs for every NPC in the fan, whether or not the hit
                                        // missed.
                                        AchivementGeneralLogic.CheckWeaponKillAchievement(_basicPlayer, npc, AchivementGeneralLogicData.MELEE_KILL_A);
                                    }
                                    break;
                                }
                            case 3:
                                hitDistance = container.GetPosition().x - _playerTransform.position.x;
                                if (hitDistance == 0)
                                {
                                    if (_basicPlayer.IsFaceLeft())
                                    {
                                        hitDistance = -1;
                                    }
                                    else
                                    {
                                        hitDistance = 1;
                                    }
                                }
                                if (!IsMissing(hitDistance, MAX_MISS_RATE))
                                {
                                    effectForwardVec = container.GetPosition() - _playerTransform.position;
                                    if (IsCritical(CRITICAL_RATE))
                                    {
                                        // The side flag is true when the container lies to the
                                        // player's left.
                                        container.BeHit(hitDistance < 0, ATTACK * _basicPlayer.NEAR_ATK_RATIO * 2.0F * _basicPlayer.ATTACK_RATIO);
                                    }
                                    else
                                    {
                                        container.BeHit(hitDistance < 0, ATTACK * _basicPlayer.NEAR_ATK_RATIO * _basicPlayer.ATTACK_RATIO);
                                    }
                                }
                                break;
                            case 4:
                                hitDistance = barrier.GetPosition().x - _playerTransform.position.x;
                                if (hitDistance == 0)
                                {
                                    if (_basicPlayer.IsFaceLeft())
                                    {
                                        hitDistance = -1;
                                    }
                                    else
                                    {
                                        hitDistance = 1;
                                    }
                                }
                                if (!IsMissing(hitDistance, MAX_MISS_RATE))
                                {
                                    effectForwardVec = barrier.GetPosition() - _playerTransform.position;
                                }
                                break;
                            case 5:
                                hitDistance = defendTarget.GetPosition().x - _playerTransform.position.x;
                                if (hitDistance == 0)
                                {
                                    if (_basicPlayer.IsFaceLeft())
                                    {
                                        hitDistance = -1;
                                    }
                                    else
                                    {
                                        hitDistance = 1;
                                    }
                                }
                                if (!IsMissing(hitDistance, MAX_MISS_RATE))
                                {
                                    effectForwardVec = defendTarget.GetPosition() - _playerTransform.position;
                                    if (IsCritical(CRITICAL_RATE))
                                    {
                                        // Defend targets take the same damage formula, with no
                                        // side flag or knockback.
                                        defendTarget.BeHit(ATTACK * _basicPlayer.NEAR_ATK_RATIO * 2.0F * _basicPlayer.ATTACK_RATIO);
                                    }
                                    else
                                    {
                                        defendTarget.BeHit(ATTACK * _basicPlayer.NEAR_ATK_RATIO * _basicPlayer.ATTACK_RATIO);
                                    }
                                }
                                break;
                        }
                        // The sound and the full camera shake depend only on a target having been
                        // chosen, not on the miss rolls; a hit plays either fire sound with equal
                        // chance, and an empty swing plays the wave sound.
                        if (targetType != 0)
                        {
                            if (Random.value < 0.5F)
                            {
                                PlaySoundByID(BasePlayerState.WEAPON_FIRE_SOUND);
                            }
                            else
                            {
                                PlaySoundByID(WEAPON_FIRE_SOUND_2);
                            }
                            ShowGunFireEffect(false);
                        }
                        else
                        {
                            PlaySoundByID(WEAPON_WAVE_SOUND);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// isEmpty scales the shake range by HIT_EMPTY_RATIO; this class only passes false.
        /// </summary>
        private void ShowGunFireEffect(bool isEmpty)
        {
            if (!isEmpty)
            {
                MonoBasicLevel.levelManager.GetMainCamera().ActShakeEffect(CAMERA_SHAKE_TIME, CAMERA_SHAKE_RANGE);
            }
            else
            {
                MonoBasicLevel.levelManager.GetMainCamera().ActShakeEffect(CAMERA_SHAKE_TIME, CAMERA_SHAKE_RANGE * HIT_EMPTY_RATIO);
            }
        }

        /// <summary>
        /// Clears the timers as Init does but leaves CD, ATTACK and the sound list untouched, so
        /// repeated resets neither rescale the cooldown nor add sounds.
        /// </summary>
        public override void Reset(Vector3 pos, bool isFaceLeft)
        {
            base.Reset(pos, isFaceLeft);
            _CDTimeLeft = 0;
            _shootFreezeTimeLeft = 0;
            _attackTriggerTimeLeft = -0.1F;
            InitAnimation();
        }

        /// <summary>
        /// Runs UpdateAnimation right after base.SetDied instead of waiting for the next Core call,
        /// so the death clip can start in the same call.
        /// </summary>
        public override void SetDied()
        {
            base.SetDied();
            UpdateAnimation();
        }
    }

    [Serializable]
    public class PlayerWithNear_A : PlayerWithNear
    {
        /// <summary>
        /// Fills the animation names and stats from Near_A_Data, with ATTACK and CD picked by
        /// grade, then calls Init with NEAR_A; grade must be a valid index into those tables.
        /// </summary>
        public PlayerWithNear_A(Animation playerAnimation, Transform playerTransform, BasicPlayer basicPlayer, GameObject gunFireView, int weaponControlID, int grade)
        {
            STANDBY_ANI = "Near_StandBy";
            RUN_ANI = "Near_Run";
            STANDBY_SHOOT = "Near_StandByShoot";
            STANDBY_HIT = "Near_StandByHit";
            RUN_HIT = "Near_RunHit";
            STANDBY_READY_WEAPON = "Near_StandByReady";
            RUN_READY_WEAPON = "Near_RunReady";
            DIE_ANI = "All_Die";
            ATTACK = Near_A_Data.ATTACK[grade];
            CD = Near_A_Data.CD[grade];
            ANIMATION_CD = Near_A_Data.ANIMATION_CD;
            CRITICAL_RATE = Near_A_Data.CRITICAL_RATE;
            MAX_MISS_RATE = Near_A_Data.MAX_MISS_RATE;
            ATTACK_RADIUS = Near_A_Data.ATTACK_RADIUS;
            SHOOT_FREEZE_TIME = Near_A_Data.SHOOT_FREEZE_TIME;
            ATTACK_TRIGGER_TIME = Near_A_Data.ATTACK_TRIGGER_TIME;
            RETREAT_DISTANCE = Near_A_Data.RETREAT_DISTANCE;
            ATTACK_HALF_DEGREE = Near_A_Data.ATTACK_HALF_DEGREE;
            ATTACK_INNER_FACTOR = Near_A_Data.ATTACK_INNER_FACTOR;
            CAMERA_SHAKE_TIME = Near_A_Data.CAMERA_SHAKE_TIME;
            CAMERA_SHAKE_RANGE = Near_A_Data.CAMERA_SHAKE_RANGE;
            Init(playerAnimation, playerTransform, basicPlayer, gunFireView, weaponControlID, WeaponGeneralLogicData.NEAR_A);
        }
    }

    [Serializable]
    public class PlayerWithNear_B : PlayerWithNear
    {
        /// <summary>
        /// Same setup as the A variant, reading Near_B_Data and passing NEAR_B.
        /// </summary>
        public PlayerWithNear_B(Animation playerAnimation, Transform playerTransform, BasicPlayer basicPlayer, GameObject gunFireView, int weaponControlID, int grade)
        {
            STANDBY_ANI = "Near_StandBy";
            RUN_ANI = "Near_Run";
            STANDBY_SHOOT = "Near_StandByShoot";
            STANDBY_HIT = "Near_StandByHit";
            RUN_HIT = "Near_RunHit";
            STANDBY_READY_WEAPON = "Near_StandByReady";
            RUN_READY_WEAPON = "Near_RunReady";
            DIE_ANI = "All_Die";
            ATTACK = Near_B_Data.ATTACK[grade];
            CD = Near_B_Data.CD[grade];
            ANIMATION_CD = Near_B_Data.ANIMATION_CD;
            CRITICAL_RATE = Near_B_Data.CRITICAL_RATE;
            MAX_MISS_RATE = Near_B_Data.MAX_MISS_RATE;
            ATTACK_RADIUS = Near_B_Data.ATTACK_RADIUS;
            SHOOT_FREEZE_TIME = Near_B_Data.SHOOT_FREEZE_TIME;
            ATTACK_TRIGGER_TIME = Near_B_Data.ATTACK_TRIGGER_TIME;
            RETREAT_DISTANCE = Near_B_Data.RETREAT_DISTANCE;
            ATTACK_HALF_DEGREE = Near_B_Data.ATTACK_HALF_DEGREE;
            ATTACK_INNER_FACTOR = Near_B_Data.ATTACK_INNER_FACTOR;
            CAMERA_SHAKE_TIME = Near_B_Data.CAMERA_SHAKE_TIME;
            CAMERA_SHAKE_RANGE = Near_B_Data.CAMERA_SHAKE_RANGE;
            Init(playerAnimation, playerTransform, basicPlayer, gunFireView, weaponControlID, WeaponGeneralLogicData.NEAR_B);
        }
    }

    [Serializable]
    public class PlayerWithNear_C : PlayerWithNear
    {
        /// <summary>
        /// Same setup, reading Near_C_Data; passing NEAR_C makes Init load the stick hit sound.
        /// </summary>
        public PlayerWithNear_C(Animation playerAnimation, Transform playerTransform, BasicPlayer basicPlayer, GameObject gunFireView, int weaponControlID, int grade)
        {
            STANDBY_ANI = "Near_StandBy";
            RUN_ANI = "Near_Run";
            STANDBY_SHOOT = "Near_StandByShoot";
            STANDBY_HIT = "Near_StandByHit";
            RUN_HIT = "Near_RunHit";
            STANDBY_READY_WEAPON = "Near_StandByReady";
            RUN_READY_WEAPON = "Near_RunReady";
            DIE_ANI = "All_Die";
            ATTACK = Near_C_Data.ATTACK[grade];
            CD = Near_C_Data.CD[grade];
            ANIMATION_CD = Near_C_Data.ANIMATION_CD;
            CRITICAL_RATE = Near_C_Data.CRITICAL_RATE;
            MAX_MISS_RATE = Near_C_Data.MAX_MISS_RATE;
            ATTACK_RADIUS = Near_C_Data.ATTACK_RADIUS;
            SHOOT_FREEZE_TIME = Near_C_Data.SHOOT_FREEZE_TIME;
            ATTACK_TRIGGER_TIME = Near_C_Data.ATTACK_TRIGGER_TIME;
            RETREAT_DISTANCE = Near_C_Data.RETREAT_DISTANCE;
            ATTACK_HALF_DEGREE = Near_C_Data.ATTACK_HALF_DEGREE;
            ATTACK_INNER_FACTOR = Near_C_Data.ATTACK_INNER_FACTOR;
            CAMERA_SHAKE_TIME = Near_C_Data.CAMERA_SHAKE_TIME;
            CAMERA_SHAKE_RANGE = Near_C_Data.CAMERA_SHAKE_RANGE;
            Init(playerAnimation, playerTransform, basicPlayer, gunFireView, weaponControlID, WeaponGeneralLogicData.NEAR_C);
        }
    }
}
