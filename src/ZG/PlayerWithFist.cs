/*
 * Runs a player's melee (fist) weapon as a per-frame state: Core applies a shot freeze, then
 * UpdateShoot, then UpdateAnimation. A button press starts a cooldown, a freeze that holds the
 * player in STANDBY, and a short trigger delay. When the delay runs out the strike is resolved
 * against the nearest qualifying target, with critical and miss rolls, sound and camera shake.
 * Subclasses set the animation names and tuning fields before calling Init, which scales CD and
 * sets the animation layers and speeds from it. The ammo getters only return values pushed in
 * through SetDisplayAmmoAndAmmoMax.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZG
{
    [System.Serializable]
    public class PlayerWithFist : BasePlayerState
    {
        /// <summary>
        /// Set for one UpdateShoot pass when a strike starts; UpdateAnimation reads it in the same
        /// frame to restart the shoot animation.
        /// </summary>
        protected bool _onShoot;
        /// <summary>
        /// Seconds until the next strike is allowed; UpdateShoot lowers it every frame the player
        /// is not dead and reloads it to CD on a strike.
        /// </summary>
        protected float _CDTimeLeft;
        /// <summary>
        /// While this is above zero, Core skips base.Core and holds a living player in STANDBY, so
        /// the player stands still during the swing.
        /// </summary>
        protected float _shootFreezeTimeLeft;
        /// <summary>
        /// Countdown from the button press to the moment the hit is resolved; a negative value
        /// means no strike is pending, which is why Init and Reset set it to -0.1.
        /// </summary>
        protected float _attackTriggerTimeLeft;

        /// <summary>
        /// Animation clip names used as keys into _playerAnimation; each subclass must assign all
        /// of them before Init, because InitAnimation indexes every one.
        /// </summary>
        protected string STANDBY_ANI;
        protected string RUN_ANI;
        protected string STANDBY_SHOOT;
        protected string STANDBY_HIT;
        protected string RUN_HIT;
        protected string STANDBY_READY_WEAPON;
        protected string RUN_READY_WEAPON;
        protected string DIE_ANI;
        protected string RUN_SHOOT;

        /// <summary>
        /// Tuning values copied in by the subclass; ATTACK is the only one SetInfiniteBuff rewrites
        /// later, and CD is scaled once inside Init.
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
        /// <summary>
        /// ATTACK_RADIUS is the outer reach of the strike in the x/z plane and also the distance
        /// cap on the chosen target; ATTACK_HALF_DEGREE is in degrees and is converted to radians
        /// before use.
        /// </summary>
        protected float ATTACK_RADIUS;
        protected float ATTACK_HALF_DEGREE;
        /// <summary>
        /// Fraction of ATTACK_RADIUS passed to AllNPCOnFan as the inner radius; for example, a
        /// factor of 0.3 and a radius of 2 give 0.6.
        /// </summary>
        protected float ATTACK_INNER_FACTOR;
        protected float ATTACK_NPC_RATIO;
        protected float CAMERA_SHAKE_TIME;
        protected float CAMERA_SHAKE_RANGE;

        /// <summary>
        /// Scales the camera shake range when ShowGunFireEffect is called with isEmpty true; a
        /// range of 0.4 becomes 0.1.
        /// </summary>
        [NonSerialized]
        public static float HIT_EMPTY_RATIO = 0.25f;

        [NonSerialized]
        protected static int WEAPON_FIRE_SOUND_2 = 3;
        [NonSerialized]
        protected static int WEAPON_WAVE_SOUND = 4;

        /// <summary>
        /// Shown ammo values only; nothing in this class changes them except
        /// SetDisplayAmmoAndAmmoMax.
        /// </summary>
        protected int _displayAmmo;
        protected int _displayAmmoMax;

        /// <summary>
        /// ATTACK as captured in Init before any buff, so SetInfiniteBuff can rebuild ATTACK from
        /// it without compounding.
        /// </summary>
        protected int _baseAttack;

        protected PlayerWithFist()
        {
        }

        public PlayerWithFist(Animation playerAnimation, Transform playerTransform,
            BasicPlayer basicPlayer, GameObject gunFireView,
            int weaponControlID, int weaponID) : this()
        {
            // The parameterless constructor runs first, then the shared setup. Subclasses fill in
            // the fields before calling Init themselves.
            Init(playerAnimation, playerTransform, basicPlayer, gunFireView, weaponControlID, weaponID);
        }

        /// <summary>
        /// Shared setup: it runs the base Init first so _weaponID, _basicPlayer and _soundList are
        /// available, then adds two sounds and resets the timers. It must run only once per
        /// instance, since it multiplies CD in place.
        /// </summary>
        protected void Init(Animation playerAnimation, Transform playerTransform,
            BasicPlayer basicPlayer, GameObject gunFireView,
            int weaponControlID, int weaponID)
        {
            Init(playerAnimation, playerTransform, basicPlayer, weaponControlID, weaponID);
            AudioSource hitSound;
            // The first sound added is chosen by weapon: FIST_C gets the stick hit sound, and any
            // other weapon ID gets the blade hit sound.
            if (_weaponID == WeaponGeneralLogicData.FIST_C)
            {
                hitSound = Object.Instantiate(Resources.Load(AudioData.STICK_HIT_2_SOUND_RESOURCE_PATH) as GameObject).GetComponent(typeof(AudioSource)) as AudioSource;
            }
            else
            {
                hitSound = Object.Instantiate(Resources.Load(AudioData.BLADE_HIT_2_SOUND_RESOURCE_PATH) as GameObject).GetComponent(typeof(AudioSource)) as AudioSource;
            }
            hitSound.loop = false;
            _soundList.Add(hitSound);

            AudioSource waveSound = Object.Instantiate(Resources.Load(AudioData.NEAR_WAVE_SOUND_RESOURCE_PATH) as GameObject).GetComponent(typeof(AudioSource)) as AudioSource;
            waveSound.loop = false;
            _soundList.Add(waveSound);


            _onShoot = false;
            //计算武器射速加成
            CD *= _basicPlayer.NEAR_CD_RATIO;
            // CD has already been scaled at this point; for example, a CD of 0.5 with a
            // NEAR_CD_RATIO of 0.8 becomes 0.4, so the player can strike immediately and then
            // every 0.4 s.
            _CDTimeLeft = 0;
            _shootFreezeTimeLeft = 0;

            // Below zero means no pending strike; UpdateShoot only counts down and resolves when
            // the value is at least zero.
            _attackTriggerTimeLeft = -0.1f;

            // Taken after the subclass set ATTACK and before any buff, as the base for
            // SetInfiniteBuff.
            _baseAttack = ATTACK;

            // Has to come after the CD scaling, because the shoot clip speeds are derived from the
            // scaled CD.
            InitAnimation();
        }

        /// <summary>
        /// Puts each clip on its own layer and blend mode so that shoot (layer 5), hit, ready and
        /// die (layer 10) can play over the base standby and run clips. Reset calls it again.
        /// </summary>
        public override void InitAnimation()
        {
            //in charge of "attack"
            _playerAnimation[STANDBY_SHOOT].layer = 5;
            // Stretches the clip to match the cooldown: an ANIMATION_CD of 0.4 with a CD of 0.2
            // gives speed 2, so one swing plays in one cooldown.
            _playerAnimation[STANDBY_SHOOT].speed = ANIMATION_CD / CD;
            _playerAnimation[STANDBY_SHOOT].blendMode = AnimationBlendMode.Additive;

            _playerAnimation[RUN_SHOOT].layer = 5;
            _playerAnimation[RUN_SHOOT].speed = ANIMATION_CD / CD;
            _playerAnimation[RUN_SHOOT].blendMode = AnimationBlendMode.Additive;


            //in charge of "hit"
            _playerAnimation[STANDBY_HIT].layer = 1;
            _playerAnimation[STANDBY_HIT].blendMode = AnimationBlendMode.Additive;
            _playerAnimation[STANDBY_HIT].speed = 1.5f;

            _playerAnimation[RUN_HIT].layer = 1;
            _playerAnimation[RUN_HIT].blendMode = AnimationBlendMode.Additive;
            _playerAnimation[RUN_HIT].speed = 2.0f;

            //in charge of "readyWeapon"
            _playerAnimation[STANDBY_READY_WEAPON].layer = 2;
            _playerAnimation[STANDBY_READY_WEAPON].blendMode = AnimationBlendMode.Blend;

            _playerAnimation[RUN_READY_WEAPON].layer = 1;
            _playerAnimation[RUN_READY_WEAPON].blendMode = AnimationBlendMode.Additive;

            // ClampForever keeps the die clip playing on its last frame, so UpdateAnimation sees
            // it as still playing and starts it only once.
            _playerAnimation[DIE_ANI].wrapMode = WrapMode.ClampForever;
            _playerAnimation[DIE_ANI].layer = 10;
            _playerAnimation[DIE_ANI].blendMode = AnimationBlendMode.Blend;

            // Picks a random start for the blink countdown in [0, FLAP_EYE_CYCLE].
            _flapEyeLeftTime = Random.value * FLAP_EYE_CYCLE;
        }

        /// <summary>
        /// During a freeze, base.Core is skipped entirely and the state is pinned to STANDBY unless
        /// the player is dead. This first step runs even while the level is paused.
        /// </summary>
        public override void Core()
        {
            if (_shootFreezeTimeLeft > 0)
            {
                if (_currentState != DIE)
                {
                    _currentState = STANDBY;
                }
            }
            else
            {
                base.Core();
            }

            // While paused, no timer moves and UpdateAnimation is not called.
            if (MonoBasicLevel.levelManager.IsPause())
            { }
            else
            {
                if (_shootFreezeTimeLeft > 0)
                {
                    _shootFreezeTimeLeft -= Time.deltaTime;
                }

                // Strike input and resolution only run while levelManager.IsStart() returns false.
                if (MonoBasicLevel.levelManager.IsStart() == false)
                {
                    UpdateShoot();
                }

                // Pins the state again after UpdateShoot: a strike that starts this frame sets the
                // freeze, so UpdateAnimation sees STANDBY, provided SHOOT_FREEZE_TIME is above
                // zero. This keeps the RUN branch with _onShoot, which throws, from being reached.
                if (_shootFreezeTimeLeft > 0 && _currentState != DIE)
                {
                    _currentState = STANDBY;
                }
                UpdateAnimation();
            }
        }

        /// <summary>
        /// Returns the display values; fists keep no ammo of their own.
        /// </summary>
        public override int GetAmmoMax()
        {
            return _displayAmmoMax;
        }

        public override int GetAmmo()
        {
            return _displayAmmo;
        }

        public override void IncreaseAmmo(int value)
        {

        }

        public override void IncreaseAmmoByRatio(float ratio)
        {

        }

        /// <summary>
        /// Rebuilt from _baseAttack each call, so calls do not compound; a base of 10 with an
        /// atkBuff of 0.25 gives (int)12.5 = 12.
        /// </summary>
        public override void SetInfiniteBuff(float ammoBuff, float atkBuff)
        {
            ATTACK = (int)(_baseAttack * (1 + atkBuff));
        }

        /// <summary>
        /// Picks clips from _currentState and the player's flags each frame. Death overrides
        /// everything; otherwise it sets the base clip, blinking, the hit reaction, the shoot
        /// restart and speed, and the weapon-ready clip, in that order.
        /// </summary>
        private void UpdateAnimation()
        {
            if (_currentState == DIE)
            {
                // Stops all other clips before the first play of the die clip, so no layered clip
                // stays blended over it.
                if (_playerAnimation.IsPlaying(DIE_ANI) == false)
                {
                    _playerAnimation.Stop();
                    _playerAnimation.Play(DIE_ANI);
                    _basicPlayer.GetFaceManager().PlayFace(CharacterFaceData.PLAYER_DIE_FACE_ID);
                }
            }
            else
            {
                //change animation depend on current action state
                if (_currentState == STANDBY)
                {
                    // CrossFade with the default fade blends smoothly back to standing.
                    _playerAnimation.CrossFade(STANDBY_ANI);
                }
                else if (_currentState == RUN)
                {
                    //字母序[RUN,STANDBY]<[RUN,STANDBY,SHOOT]<[RUN,STANDBY,READYWEAPON]
                    //保持射击的动画帧从STANDBY到RUN转换
                    if (_playerAnimation.IsPlaying(STANDBY_SHOOT))
                    {
                        // Carries the current swing progress over to the run version of the shoot
                        // clip, so switching from standing to running does not restart the swing.
                        float lastLeftShootTime = _playerAnimation[STANDBY_SHOOT].time;//射击动画的剩余帧
                        _playerAnimation.Stop(STANDBY_SHOOT);

                        _playerAnimation.Play(RUN_SHOOT);
                        _playerAnimation[RUN_SHOOT].time = lastLeftShootTime;
                    }

                    //切手播放中切换跑动就中止切手动画
                    if (_playerAnimation.IsPlaying(STANDBY_READY_WEAPON))
                    {
                        _playerAnimation.Stop(STANDBY_READY_WEAPON);
                    }

                    // A fade time of zero switches to the run clip at once.
                    _playerAnimation.CrossFade(RUN_ANI, 0.0f);
                }

                //眨眼睛
                if (_flapEyeLeftTime >= 0)
                {
                    _flapEyeLeftTime -= Time.deltaTime;
                }
                else
                {
                    // The countdown has passed zero: a new random interval is drawn and one of two
                    // blink faces is played, the second with probability FLAP2_EYE_POSS.
                    _flapEyeLeftTime = Random.value * FLAP_EYE_CYCLE;
                    if (Random.value < FLAP2_EYE_POSS)
                    {
                        _basicPlayer.GetFaceManager().PlayFace(CharacterFaceData.PLAYER_FLAP2_FACE_ID);
                    }
                    else
                    {
                        _basicPlayer.GetFaceManager().PlayFace(CharacterFaceData.PLAYER_FLAP1_FACE_ID);
                    }
                }


                // While under attack the run clip plays faster and the hit face is set every
                // frame; once the attack ends, the speed returns to 1.3.
                if (_basicPlayer.IsUnderAttacking())
                {
                    _playerAnimation[RUN_ANI].speed = 2.5f;
                    _basicPlayer.GetFaceManager().PlayFace(CharacterFaceData.PLAYER_HIT_FACE_ID);
                }
                else
                {
                    _playerAnimation[RUN_ANI].speed = 1.3f;
                    //受击动画
                    if (_playerAnimation.IsPlaying(STANDBY_HIT))
                    {
                        // normalizedTime of 1 or more means the hit clip has reached its end, so
                        // it is stopped rather than left on its last frame.
                        if (_playerAnimation[STANDBY_HIT].normalizedTime >= 1)
                        {
                            _playerAnimation.Stop(STANDBY_HIT);
                        }
                    }
                }



                if (_onShoot)
                {
                    if (_currentState == STANDBY)
                    {
                        if (_playerAnimation.IsPlaying(STANDBY_SHOOT))
                        {
                            // A strike while the shoot clip is still playing rewinds it to 0.02
                            // instead of starting it again, so rapid strikes each show a fresh
                            // swing.
                            _playerAnimation[STANDBY_SHOOT].time = 0.02f;
                        }
                        else
                        {
                            // Stops all clips, then restarts standby plus the additive shoot clip,
                            // so the swing layers over a clean standing pose.
                            _playerAnimation.Stop();

                            _playerAnimation.Play(STANDBY_ANI);
                            _playerAnimation.Play(STANDBY_SHOOT);
                            _playerAnimation[STANDBY_SHOOT].time = 0.02f;
                        }
                    }
                    else if (_currentState == RUN)
                    {
                        // A strike is not expected to start in RUN, because Core pins the state to
                        // STANDBY whenever the freeze is active.
                        throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
                    }
                }
                // The first 70% of the swing plays at the cooldown-matched speed and the rest at
                // normal speed; for example, a speed of 2 becomes 1 after normalizedTime 0.7.
                if (_playerAnimation.IsPlaying(STANDBY_SHOOT))
                {
                    if (_playerAnimation[STANDBY_SHOOT].normalizedTime > 0.7f)//清0需要时间
                    {
                        _playerAnimation[STANDBY_SHOOT].speed = 1.0f;
                    }
                    else
                    {
                        _playerAnimation[STANDBY_SHOOT].speed = ANIMATION_CD / CD;
                    }
                }

                // The hit reaction uses the clip for the current state and is not restarted if it
                // is already playing.
                if (_basicPlayer.JustOnHit())
                {
                    if (_currentState == STANDBY)
                    {
                        if (_playerAnimation.IsPlaying(STANDBY_HIT) == false)
                        {
                            _playerAnimation.Play(STANDBY_HIT);
                        }
                    }
                    else if (_currentState == RUN)
                    {
                        if (_playerAnimation.IsPlaying(RUN_HIT) == false)
                        {
                            _playerAnimation.Play(RUN_HIT);
                        }
                    }
                    _basicPlayer.GetFaceManager().PlayFace(CharacterFaceData.PLAYER_HIT_FACE_ID);
                }

                //ready weapon, switch gun
                if (_onReadyWeapon)
                {
                    // The flag is consumed here, so the ready clip is started from a single
                    // request only.
                    _onReadyWeapon = false;
                    if (_currentState == STANDBY)
                    {
                        if (_playerAnimation.IsPlaying(STANDBY_READY_WEAPON) == false)
                        {
                            _playerAnimation.Play(STANDBY_READY_WEAPON);
                        }
                    }
                    else if (_currentState == RUN)
                    {
                        if (_playerAnimation.IsPlaying(RUN_READY_WEAPON) == false)
                        {
                            _playerAnimation.Play(RUN_READY_WEAPON);
                            _playerAnimation[RUN_READY_WEAPON].time = 0.02f;
                        }
                    }
                }

            }

        }

        /// <summary>
        /// Handles input and strike resolution. A press arms the trigger countdown; when the
        /// countdown crosses zero, targets are gathered, one target kind is chosen, damage is
        /// applied with miss and critical rolls, and a hit or swing sound is played.
        /// </summary>
        private void UpdateShoot()
        {
            if (_currentState != DIE)
            {
                // The cooldown keeps dropping below zero while idle; any value of zero or less
                // allows a strike.
                _CDTimeLeft -= Time.deltaTime;

                _onShoot = false;
                // Polls the button at _weaponControlID + 1. A strike starts only on BUTTON_DOWN,
                // while no weapon switch is in progress and the cooldown has run out.
                if (_basicPlayer.GetController().GetButtonStateByID(_weaponControlID + 1) == GlobalVars.BUTTON_DOWN &&
                    _onReadyWeapon == false && _CDTimeLeft <= 0)
                {
                    _CDTimeLeft = CD;
                    _shootFreezeTimeLeft = SHOOT_FREEZE_TIME;
                    // For example, an ATTACK_TRIGGER_TIME of 0.15 resolves the hit about 0.15 s
                    // after the press; a value of 0 resolves it in the same frame, because the
                    // check below decrements first.
                    _attackTriggerTimeLeft = ATTACK_TRIGGER_TIME;
                    _onShoot = true;
                }

                // Decrement-then-test makes the resolution fire exactly once, on the frame the
                // countdown crosses from zero or above to below zero; afterwards the value stays
                // negative until the next press.
                if (_attackTriggerTimeLeft >= 0)
                {
                    _attackTriggerTimeLeft -= Time.deltaTime;
                    // The integer overload of Random.Range is used because SHOOT_RAND_ANGLE is an
                    // int, so the spread is a whole number of degrees from -SHOOT_RAND_ANGLE up to
                    // SHOOT_RAND_ANGLE - 1 before conversion to radians.
                    if (_attackTriggerTimeLeft < 0)
                    {
                        //add random at shoot
                        float degree = Random.Range(-SHOOT_RAND_ANGLE,
                            SHOOT_RAND_ANGLE) * Mathf.Deg2Rad;
                        float zDegree = degree * LevelConstants.Z_Y_RATIO;

                        // Mirrors the angle to point left. An angle of 0.1 rad becomes π - 0.1 ≈
                        // 3.04, and 0 or negative angles go to -π - angle, so the spread keeps its
                        // side in z.
                        if (_basicPlayer.IsFaceLeft())
                        {
                            if (degree > 0)
                            {
                                degree = (float)Math.PI - degree;
                                zDegree = (float)Math.PI - zDegree;
                            }
                            else
                            {
                                degree = (float)(-Math.PI) - degree;
                                zDegree = (float)(-Math.PI) - zDegree;
                            }
                        }

                        //锁定最近敌人
                        BasicPlayer enemy = null;
                        // Other players are considered only in PvP with friendly fire on.
                        if (_basicPlayer.IsPvP() && MonoBasicLevel.levelManager.GetFrindlyFire())
                        {
                            enemy = NearestEnemyOnShootLine(degree);
                        }

                        // NPCs are taken from a fan around the player, with the half angle
                        // converted to radians and an inner radius of ATTACK_INNER_FACTOR ×
                        // ATTACK_RADIUS. The other target kinds come from the shot line at the
                        // random angle.
                        List<BaseNPC> attackedNPCList = AllNPCOnFan(ATTACK_HALF_DEGREE * Mathf.Deg2Rad, ATTACK_INNER_FACTOR * ATTACK_RADIUS, ATTACK_RADIUS);
                        BaseContainer container = NearestContainerOnShootLine(degree);
                        BaseBarrier barrier = NearestBarrierOnShootLine(degree);
                        DefendTarget defendTarget = NearestDefendTargetOnShootLine(degree);

                        //获得发射线上与枪口最近的物体位置和击中方向
                        //shootDir replace hitDir
                        Vector3 shootDir = new Vector3();

                        //1.给定一个远方的坐标
                        float shootDis = GlobalVars.GetScreenWidth() * 2;
                        if (_basicPlayer.IsFaceLeft())
                        {
                            shootDis = -shootDis;
                        }
                        shootDir = _playerTransform.position;//it`s old pos, gun fire view pos, shoot-path start point
                        shootDir.x += Math.Abs(shootDis) * Mathf.Cos(degree);
                        shootDir.z += Math.Abs(shootDis) * Mathf.Sin(degree);
                        shootDir.y = shootDir.z * LevelConstants.Z_Y_RATIO;
                        shootDir = shootDir - _playerTransform.position;

                        //2.判断距离射击线最近的可打击物体
                        //2.2x.1碰撞npc集合，碰撞的方向为npc――>player的方向
                        //2.2x.2碰撞container，碰撞的方向为container――>player的方向
                        //2.4碰不到任何物体，碰撞所谓的方向
                        int targetCode = 0;
                        //触发判断的距离
                        Vector3 nearestTargetPos = _basicPlayer.GetPosition();
                        // The starting reference is a point two screen widths ahead on the facing
                        // side, so any candidate in front of the player beats it.
                        nearestTargetPos.x += shootDis;

                        // Each candidate replaces the reference if its x is no farther in the
                        // facing direction. Later kinds win ties, and the last replacement sets
                        // targetCode.
                        if (enemy != null)
                        {
                            if (((_basicPlayer.IsFaceLeft() && enemy.GetPosition().x >= nearestTargetPos.x)
                                || (_basicPlayer.IsFaceLeft() == false && enemy.GetPosition().x <= nearestTargetPos.x)))
                            {
                                //enemy
                                nearestTargetPos = enemy.GetPosition();
                                targetCode = 1;
                            }
                        }
                        // When the fan holds any NPC, the reference becomes the player's own
                        // position. After that, a container, barrier or defend target wins only if
                        // its x is at or behind the player's x on the facing side.
                        if (attackedNPCList.Count > 0)
                        {
                            nearestTargetPos = _playerTransform.position;
                            targetCode = 2;
                        }

                        // For example, facing right at x = 0, with NPCs in the fan and a container
                        // at x = -1, the container takes over with code 3; with the container at x
                        // = 2, the NPCs stay with code 2.
                        if (container != null)
                        {
                            if (((_basicPlayer.IsFaceLeft() && container.GetPosition().x >= nearestTargetPos.x)
                               || (_basicPlayer.IsFaceLeft() == false && container.GetPosition().x <= nearestTargetPos.x)))
                            {
                                nearestTargetPos = container.GetPosition();
                                //container
                                targetCode = 3;
                            }
                        }
                        if (barrier != null)
                        {
                            if (((_basicPlayer.IsFaceLeft() && barrier.GetPosition().x >= nearestTargetPos.x)
                                || (_basicPlayer.IsFaceLeft() == false && barrier.GetPosition().x <= nearestTargetPos.x)))
                            {
                                nearestTargetPos = barrier.GetPosition();
                                //barrier
                                targetCode = 4;
                            }
                        }

                        if (defendTarget != null)
                        {
                            if (((_basicPlayer.IsFaceLeft() && defendTarget.GetPosition().x >= nearestTargetPos.x)
                               || (_basicPlayer.IsFaceLeft() == false && defendTarget.GetPosition().x <= nearestTargetPos.x)))
                            {
                                nearestTargetPos = defendTarget.GetPosition();
                                //defendTarget
                                targetCode = 5;
                            }
                        }

                        //超出攻击范围
                        if (Vector2.Distance(new Vector2(_playerTransform.position.x, _playerTransform.position.z), new Vector2(nearestTargetPos.x, nearestTargetPos.z)) > ATTACK_RADIUS)
                        {
                            // The distance is measured in the x/z plane. Code 2 always passes this
                            // check, because its reference is the player's own position.
                            targetCode = 0;
                        }

                        //double attack
                        float missOffset = 0;
                        // For codes 1, 3 and 5, as computed per target, damage is ATTACK ×
                        // NEAR_ATK_RATIO × ATTACK_RATIO, doubled on a critical; for example, 10 ×
                        // 1.2 × 1.5 = 18, or 36.
                        switch (targetCode)
                        {
                            case 1:
                                if (IsCritical(CRITICAL_RATE))
                                {
                                    // Other players get no miss roll, only the critical roll.
                                    enemy.BeAttack(ATTACK * _basicPlayer.NEAR_ATK_RATIO * 2.0f * _basicPlayer.ATTACK_RATIO);
                                }
                                else
                                {
                                    enemy.BeAttack(ATTACK * _basicPlayer.NEAR_ATK_RATIO * _basicPlayer.ATTACK_RATIO);
                                }
                                break;

                            case 2:
                                foreach (BaseNPC npc in attackedNPCList)
                                {
                                    Vector3 npcPos = npc.GetPosition();

                                    float atkDegree = Mathf.Atan2(npcPos.z - _playerTransform.position.z, 
                                        npcPos.x - _playerTransform.position.x);

                                    // The sign of the x offset says which side the NPC is on. Zero
                                    // is replaced by ±1 for the facing side so that IsMissing
                                    // always gets a signed, nonzero offset.
                                    missOffset = npcPos.x - _playerTransform.position.x;
                                    if(missOffset == 0)
                                    {
                                        if (_basicPlayer.IsFaceLeft())
                                        {
                                            missOffset = -1;
                                        }
                                        else
                                        {
                                            missOffset = 1;
                                        }
                                    }

                                    // Each NPC in the fan rolls its own miss and critical.
                                    // atkDegree is the angle from the player to that NPC in the
                                    // x/z plane.
                                    if (IsMissing(missOffset, MAX_MISS_RATE) == false)
                                    {
                                        if (IsCritical(CRITICAL_RATE))
                                        {
                                            // NPC damage is further multiplied by
                                            // ATTACK_NPC_RATIO, but leech uses the amount without
                                            // it; with a ratio of 0.5, the NPC takes 9 while leech
                                            // gets 18.
                                            npc.BeHit(_basicPlayer.IsFaceLeft(), ATTACK * _basicPlayer.NEAR_ATK_RATIO * 2.0f * _basicPlayer.ATTACK_RATIO * ATTACK_NPC_RATIO, RETREAT_DISTANCE, atkDegree, _basicPlayer);
                                            _basicPlayer.ActLeech(ATTACK * _basicPlayer.NEAR_ATK_RATIO * 2.0f * _basicPlayer.ATTACK_RATIO);
                                            // After a hit, a separate roll against
                                            // SLOW_NPC_DOWN_RATIO may slow the NPC.
                                            if (Random.value < _basicPlayer.SLOW_NPC_DOWN_RATIO)
                                            {
                                                npc.AddSlowBuff(_basicPlayer.SLOW_NPC_DOWN_SPEED_RATIO, _basicPlayer.CNT_RATIO);
                                            }
                                        }
                                        else
                                        {
                                            npc.BeHit(_basicPlayer.IsFaceLeft(), ATTACK * _basicPlayer.NEAR_ATK_RATIO * _basicPlayer.ATTACK_RATIO * ATTACK_NPC_RATIO, RETREAT_DISTANCE, atkDegree, _basicPlayer);
                                            _basicPlayer.ActLeech(ATTACK * _basicPlayer.NEAR_ATK_RATIO * _basicPlayer.ATTACK_RATIO);
                                            if (Random.value < _basicPlayer.SLOW_NPC_DOWN_RATIO)
                                            {
                                                npc.AddSlowBuff(_basicPlayer.SLOW_NPC_DOWN_SPEED_RATIO, _basicPlayer.CNT_RATIO);
                                            }
                                        }

                                    }
                                }
                                break;

                            case 3:
                                //left is < 0 right > 0
                                missOffset = container.GetPosition().x - _playerTransform.position.x;
                                if (missOffset == 0)
                                {
                                    //优先射前面的
                                    if (_basicPlayer.IsFaceLeft())
                                    {
                                        missOffset = -1;
                                    }
                                    else
                                    {
                                        missOffset = 1;
                                    }
                                }

                                if (IsMissing(missOffset, MAX_MISS_RATE) == false)
                                {
                                    shootDir = container.GetPosition() - _playerTransform.position;
                                    if (IsCritical(CRITICAL_RATE))
                                    {
                                        // The first argument is true when the container lies to
                                        // the player's left.
                                        container.BeHit(missOffset < 0, ATTACK * _basicPlayer.NEAR_ATK_RATIO * 2.0f * _basicPlayer.ATTACK_RATIO);
                                    }
                                    else
                                    {
                                        container.BeHit(missOffset < 0, ATTACK * _basicPlayer.NEAR_ATK_RATIO * _basicPlayer.ATTACK_RATIO);
                                    }
                                }
                                break;

                            case 4:
                                //left is < 0 right > 0
                                missOffset = barrier.GetPosition().x - _playerTransform.position.x;
                                if (missOffset == 0)
                                {
                                    //优先射前面的
                                    if (_basicPlayer.IsFaceLeft())
                                    {
                                        missOffset = -1;
                                    }
                                    else
                                    {
                                        missOffset = 1;
                                    }
                                }
                                if (IsMissing(missOffset, MAX_MISS_RATE) == false)
                                {
                                    shootDir = barrier.GetPosition() - _playerTransform.position;
                                }
                                break;

                            case 5:
                                //left is < 0 right > 0
                                missOffset = defendTarget.GetPosition().x - _playerTransform.position.x;
                                if (missOffset == 0)
                                {
                                    //优先射前面的
                                    if (_basicPlayer.IsFaceLeft())
                                    {
                                        missOffset = -1;
                                    }
                                    else
                                    {
                                        missOffset = 1;
                                    }
                                }
                                //left is < 0 right > 0
                                if (IsMissing(missOffset, MAX_MISS_RATE) == false)
                                {
                                    shootDir = defendTarget.GetPosition() - _playerTransform.position;
                                    if (IsCritical(CRITICAL_RATE))
                                    {
                                        defendTarget.BeHit(ATTACK * _basicPlayer.NEAR_ATK_RATIO * 2.0f * _basicPlayer.ATTACK_RATIO);
                                    }
                                    else
                                    {
                                        defendTarget.BeHit(ATTACK * _basicPlayer.NEAR_ATK_RATIO * _basicPlayer.ATTACK_RATIO);
                                    }
                                }
                                break;

                            default:
                                break;
                        }

                        // Any chosen target, even one that missed, counts as contact: one of two
                        // hit sounds is picked at 50/50 and the camera shakes. With no target,
                        // only the swing sound plays.
                        if (targetCode != 0)
                        {

                            if (Random.value < 0.5f)
                            {
                                PlaySoundByID(WEAPON_FIRE_SOUND);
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
        /// Shakes the main camera for CAMERA_SHAKE_TIME; an empty hit uses the range scaled by
        /// HIT_EMPTY_RATIO.
        /// </summary>
        private void ShowGunFireEffect(bool isEmpty)
        {
            if (isEmpty == false)
            {
                MonoBasicLevel.levelManager.GetMainCamera().ActShakeEffect(CAMERA_SHAKE_TIME, CAMERA_SHAKE_RANGE);
            }
            else
            {
                MonoBasicLevel.levelManager.GetMainCamera().ActShakeEffect(CAMERA_SHAKE_TIME,
                    CAMERA_SHAKE_RANGE * HIT_EMPTY_RATIO);
            }

        }

        /// <summary>
        /// Clears the cooldown, the freeze and any pending strike, then reapplies the clip
        /// settings. CD is not scaled again here, so the clip speeds stay the same.
        /// </summary>
        public override void Reset(Vector3 pos, bool isFaceLeft)
        {
            base.Reset(pos, isFaceLeft);

            _CDTimeLeft = 0;
            _shootFreezeTimeLeft = 0;
            _attackTriggerTimeLeft = -0.1f;


            //动画状态切换问题
            InitAnimation();
        }

        /// <summary>
        /// Calls UpdateAnimation at once, so the state left by base.SetDied reaches the animation
        /// in this call instead of waiting for the next Core.
        /// </summary>
        public override void SetDied()
        {
            base.SetDied();
            UpdateAnimation();
        }


        /// <summary>
        /// The only writer of the values that GetAmmo and GetAmmoMax return.
        /// </summary>
        public virtual void SetDisplayAmmoAndAmmoMax(int ammo, int ammoMax)
        {
            _displayAmmo = ammo;
            _displayAmmoMax = ammoMax;
        }

        /// <summary>
        /// Changes which button UpdateShoot polls, since it reads _weaponControlID + 1.
        /// </summary>
        public virtual void ResetWeaponControllerID(int weaponControlID)
        {
            _weaponControlID = weaponControlID;
        }
    }

    [System.Serializable]
    public class PlayerWithFist_C : PlayerWithFist
    {
        /// <summary>
        /// Fist variant: its clip names and tuning come from Fist_C_Data, and grade picks the
        /// ATTACK and CD entries, so it must be a valid index into those arrays.
        /// </summary>
        public PlayerWithFist_C(Animation playerAnimation, Transform playerTransform,
            BasicPlayer basicPlayer, GameObject gunFireView,
            int weaponControlID, int grade)
        {
            STANDBY_ANI = "Fist_StandBy";
            RUN_ANI = "Fist_Run";
            STANDBY_SHOOT = "Fist_StandByShoot";
            STANDBY_HIT = "Fist_StandByHit";
            RUN_HIT = "Fist_RunHit";
            STANDBY_READY_WEAPON = "Fist_StandByReady";
            RUN_READY_WEAPON = "Fist_RunReady";
            DIE_ANI = "All_Die";
            RUN_SHOOT = "Fist_RunShoot";

            // This unscaled CD is multiplied by NEAR_CD_RATIO inside Init.
            ATTACK = Fist_C_Data.ATTACK[grade];
            CD = Fist_C_Data.CD[grade];
            ANIMATION_CD = Fist_C_Data.ANIMATION_CD;
            CRITICAL_RATE = Fist_C_Data.CRITICAL_RATE;
            MAX_MISS_RATE = Fist_C_Data.MAX_MISS_RATE;
            ATTACK_RADIUS = Fist_C_Data.ATTACK_RADIUS;
            SHOOT_FREEZE_TIME = Fist_C_Data.SHOOT_FREEZE_TIME;
            ATTACK_TRIGGER_TIME = Fist_C_Data.ATTACK_TRIGGER_TIME;
            RETREAT_DISTANCE = Fist_C_Data.RETREAT_DISTANCE;
            ATTACK_HALF_DEGREE = Fist_C_Data.ATTACK_HALF_DEGREE;
            ATTACK_INNER_FACTOR = Fist_C_Data.ATTACK_INNER_FACTOR;
            ATTACK_NPC_RATIO = Fist_C_Data.ATTACK_NPC_RATIO;
            CAMERA_SHAKE_TIME = Fist_C_Data.CAMERA_SHAKE_TIME;
            CAMERA_SHAKE_RANGE = Fist_C_Data.CAMERA_SHAKE_RANGE;

            // The fields must be set before Init, which scales CD and reads every field through
            // InitAnimation.
            Init(playerAnimation, playerTransform,
            basicPlayer, gunFireView,
            weaponControlID, WeaponGeneralLogicData.FIST_C);
        }
    }

}
