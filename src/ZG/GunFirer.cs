/*
 * Drives the muzzle flash for one gun view: a randomly picked core flash with a fire ball, plus
 * optional tracer lines that fly toward targets. ActFlash places and starts the effects and
 * records the player's position; Core must then run each frame to move the lines, keep the core
 * and ball following the player, and hide each part once its time ends. Parts are hidden by
 * pushing their z to CAMERA_INVISIBLE_Z rather than being disabled. Reset, also called by the
 * constructor, hides everything and clears timers.
 */
using UnityEngine;
using System;
using ZG;

namespace ZG {
    [Serializable]
    public class GunFirer
    {
        int _coreFireTypeNum;
        GameObject _gunFireView;
        /// <summary>
        /// Core arrays are 0-based by type, while the child names are 1-based ("Fire_01" is index
        /// 0).
        /// </summary>
        Animation[] _coreFireAnimation;
        Transform[] _coreFireTransform;
        float _coreAniPlayedTime;
        
        int _lineFireNum;
        Animation[] _lineFireAnimationList;
        Transform[] _lineFireTransformList;
        /// <summary>
        /// Per-line world speed and remaining flight seconds; a line moves only while its time is
        /// above 0.
        /// </summary>
        Vector3[] _lineEffectSpeedList;
        float[] _lineEffectLeftTimeList;

        Animation _ballFireAnimation;
        Transform _ballFireTransform;

        /// <summary>
        /// Holds the 0-based type shown last so ShowCoreFire never repeats it twice in a row.
        /// </summary>
        int _lastTimeCoreFireType;
        bool _shooting;

        /// <summary>
        /// Player position at the last ActFlash or Core frame, used to carry the core and ball
        /// along with the player.
        /// </summary>
        Vector3 _playerLastPos;

        // Use this for initialization
        public GunFirer (int coreFireTypeNum, GameObject gunFireView, int lineNum)
        {
            this._coreFireTypeNum = coreFireTypeNum;
            this._gunFireView = gunFireView;

            _coreFireAnimation = new Animation[this._coreFireTypeNum];
            _coreFireTransform = new Transform[this._coreFireTypeNum];
            for (int i = 0; i < _coreFireTypeNum; i++) {
                // Pads the 1-based number to two digits, so i = 0 looks up child "Fire_01" and i =
                // 9 looks up "Fire_10".
                string num = string.Empty + (i + 1).ToString();
                while (num.Length < 2)
                {
                    num = "0" + num;
                }
                num = "Fire_" + num;
                _coreFireTransform[i] = _gunFireView.transform.Find (num);
                _coreFireAnimation[i] = _coreFireTransform[i].GetComponent (typeof(Animation)) as Animation;
            }
            //init Line Effect
            this._lineFireNum = lineNum;
            _lineFireTransformList = new Transform[_lineFireNum];
            _lineFireAnimationList = new Animation[_lineFireNum];
            _lineEffectSpeedList = new Vector3[_lineFireNum];
            _lineEffectLeftTimeList = new float[_lineFireNum];
            for (int i = 0; i < _lineFireNum; i++) {
                // Tracer children are named without padding: "FireLine1", "FireLine2" and so on.
                _lineFireTransformList[i] = _gunFireView.transform.Find ("FireLine" + (i + 1).ToString ());
                _lineFireAnimationList[i] = _lineFireTransformList[i].GetComponent (typeof(Animation)) as Animation;
            }
            //init ball Effect
            _ballFireTransform = _gunFireView.transform.Find ("FireBall");
            _ballFireAnimation = _ballFireTransform.GetComponent (typeof(Animation)) as Animation;

            // Seeds the last type so the first shot cannot use type index 2.
            _lastTimeCoreFireType = 2;

            this.Reset ();
        }

        public virtual void Reset ()
        {
            //reset Line
            for (int i = 0; i < _lineFireNum; i++) {
                Vector3 tempPos;
                tempPos = _lineFireTransformList[i].position;
                tempPos.z = GlobalVars.CAMERA_INVISIBLE_Z;
                _lineFireTransformList[i].position = tempPos;
                _lineEffectLeftTimeList[i] = 0;
            }
            // Also hides any FireLine children this firer does not drive, from lineNum + 1 up to
            // PlayerData.LINE_FIRE_TOTAL_NUM, so they stay out of view.
            for (int i = _lineFireNum; i < PlayerData.LINE_FIRE_TOTAL_NUM; i++) {
                Vector3 tempPos;
                tempPos = _gunFireView.transform.Find ("FireLine" + (i + 1).ToString ()).position;
                tempPos.z = GlobalVars.CAMERA_INVISIBLE_Z;
                _gunFireView.transform.Find ("FireLine" + (i + 1).ToString ()).position = tempPos;
            }
            //ball
            Vector3 ballPos;
            ballPos = _ballFireTransform.position;
            ballPos.z = GlobalVars.CAMERA_INVISIBLE_Z;
            _ballFireTransform.position = ballPos;
            //core
            for (int i = 0; i < _coreFireTypeNum; i++) {
                Vector3 tempPos;
                tempPos = _coreFireTransform[i].position;
                tempPos.z = GlobalVars.CAMERA_INVISIBLE_Z;
                _coreFireTransform[i].position = tempPos;
            }
        
            // A zero played time with _shooting false means Core does nothing until the next
            // ActFlash.
            _coreAniPlayedTime = 0;
            _shooting = false;
        }

        /// <summary>
        /// Each array must hold at least _lineFireNum entries; entry i sets up line i.
        /// </summary>
        public virtual void ActFlash (float shootX, float shootY, float shootZ, float[] distance, float[] randRadian, Vector3[] relativeTargetPos, bool attackFaceLeft)
        {
            _shooting = true;
            ShowCoreFire (shootX, shootY, shootZ, attackFaceLeft);
            for (int i = 0; i < _lineFireNum; i++) {
                ShowLineFire (i, shootX, shootY, shootZ, distance[i], randRadian[i], relativeTargetPos[i]);
            }
            // Recorded last so Core's first frame measures player movement from the moment of
            // firing.
            _playerLastPos = MonoBasicLevel.levelManager.GetPlayer().GetPosition();
        }

        public virtual void ActFlash (float shootX, float shootY, float shootZ, float distance, float randRadian, Vector3 relativeTargetPos, bool attackFaceLeft)
        {
            _shooting = true;
            ShowCoreFire (shootX, shootY, shootZ, attackFaceLeft);
            ShowLineFire (0, shootX, shootY, shootZ, distance, randRadian, relativeTargetPos);
            _playerLastPos = MonoBasicLevel.levelManager.GetPlayer().GetPosition();
        }
        /// <summary>
        /// Flash without tracers; no line timer is touched.
        /// </summary>
        public virtual void ActFlash(float shootX, float shootY, float shootZ, bool attackFaceLeft){
            _shooting = true;
            ShowCoreFire (shootX, shootY, shootZ, attackFaceLeft);
            _playerLastPos = MonoBasicLevel.levelManager.GetPlayer().GetPosition();
        }

        public virtual void Core ()
        {
            if (_shooting) {
                //ani
                for (int i = 0; i < _lineFireNum; i++) {
                    // The timer is decreased every frame, so expired lines keep going below 0 and
                    // stay hidden.
                    _lineEffectLeftTimeList[i] -= Time.deltaTime;
                    if (_lineEffectLeftTimeList[i] > 0) {
                        _lineFireTransformList[i].position += _lineEffectSpeedList[i] * Time.deltaTime;
                    }
                    else {
                        Vector3 tempPos;
                        tempPos = _lineFireTransformList[i].position;
                        tempPos.z = GlobalVars.CAMERA_INVISIBLE_Z;
                        _lineFireTransformList[i].position = tempPos;
                    }
                }
                // The core and ball share one clock, restarted by each ShowCoreFire.
                _coreAniPlayedTime += Time.deltaTime;
                if (_coreAniPlayedTime >= CORE_ANI_TIME) {
                    Vector3 tempPos;
                    tempPos = _ballFireTransform.position;
                    tempPos.z = GlobalVars.CAMERA_INVISIBLE_Z;
                    _ballFireTransform.position = tempPos;
                    for (int i = 0; i < _coreFireTypeNum; i++) {
                        Vector3 corePos;
                        corePos = _coreFireTransform[i].position;
                        corePos.z = GlobalVars.CAMERA_INVISIBLE_Z;
                        _coreFireTransform[i].position = corePos;
                    }
                }
                else {
                    // While the core clock runs, core and ball are moved by the player's movement
                    // since the last frame, so the flash stays at the muzzle.
                    Vector3 deltaPos = MonoBasicLevel.levelManager.GetPlayer().GetPosition()-_playerLastPos;
                    _ballFireTransform.position += deltaPos;
                    for (int i = 0; i < _coreFireTypeNum; i++) {
                        _coreFireTransform[i].position += deltaPos;
                    }
                    _playerLastPos = MonoBasicLevel.levelManager.GetPlayer().GetPosition();
                }

                //judge end
                bool tempEnd = true;
                // Shooting ends only when every line's time is spent and the core clock has
                // reached CORE_ANI_TIME.
                for (int i = 0; i < _lineFireNum; i++) {
                    if (_lineEffectLeftTimeList[i] > 0) {
                        tempEnd = false;
                        break;
                    }
                }
                if (tempEnd) {
                    if (_coreAniPlayedTime >= CORE_ANI_TIME) {
                        _shooting = false;
                    }
                }
            }
        }

        void ShowLineFire (int lineNo, float shootX, float shootY, float shootZ, float distance, float randRadian, Vector3 relativeTargetPos)
        {
            // A line is shown only beyond 200 units; a shorter shot keeps its old timer, which has
            // already run down, so no tracer appears.
            if (SHOW_LINE_EFFECT_DISTANCE < Mathf.Abs(distance)) {
                // Every tracer is flipped to -1 on x, whatever the facing.
                _lineFireTransformList[lineNo].localScale = new Vector3(-1, _lineFireTransformList[lineNo].localScale.y, _lineFireTransformList[lineNo].localScale.z);
                _lineFireTransformList[lineNo].position = new Vector3 (shootX, shootY, shootZ);


                // The given angle in radians becomes the z rotation in degrees, keeping the
                // existing x and y rotation.
                float radToDegree = randRadian * Mathf.Rad2Deg;
                _lineFireTransformList[lineNo].localEulerAngles = new Vector3 (_lineFireTransformList[lineNo].localEulerAngles.x, _lineFireTransformList[lineNo].localEulerAngles.y, radToDegree);

                // Speed is 5000 units per second along the target direction.
                _lineEffectSpeedList[lineNo] = SHOW_LINE_EFFECT_SPEED * relativeTargetPos.normalized;
                // The line stops 200 units short of the target: for distance 1200 it flies (1200 -
                // 200) / 5000 = 0.2 s, covering 1000 units.
                _lineEffectLeftTimeList[lineNo] = (Mathf.Abs(distance) - SHOW_LINE_EFFECT_DISTANCE) / SHOW_LINE_EFFECT_SPEED;
            }
        }

        void ShowCoreFire (float shootX, float shootY, float shootZ, bool attackFaceLeft)
        {
            int randomCoreFireType = _lastTimeCoreFireType;
            while (randomCoreFireType == _lastTimeCoreFireType) {
                // Random.value can return exactly 1, which would give _coreFireTypeNum; that case
                // is pulled back to the last valid index.
                randomCoreFireType = (int)(Random.value * _coreFireTypeNum);
                if (randomCoreFireType == _coreFireTypeNum ) {
                    randomCoreFireType--;
                }
            }
            _lastTimeCoreFireType = randomCoreFireType;
            // From here the type is 1-based, so each array access below subtracts 1.
            randomCoreFireType += 1;
            
            

            // Facing left sets x scale to 1 and facing right to -1 for both the core and the ball.
            if (attackFaceLeft) {
                _coreFireTransform[randomCoreFireType - 1].localScale = new Vector3(1, _coreFireTransform[randomCoreFireType - 1].localScale.y, _coreFireTransform[randomCoreFireType - 1].localScale.z);
                _ballFireTransform.localScale = new Vector3(1, _ballFireTransform.localScale.y, _ballFireTransform.localScale.z);
            } 
            else {
                _coreFireTransform[randomCoreFireType - 1].localScale = new Vector3(-1, _coreFireTransform[randomCoreFireType - 1].localScale.y, _coreFireTransform[randomCoreFireType - 1].localScale.z);
                _ballFireTransform.localScale = new Vector3(-1, _ballFireTransform.localScale.y, _ballFireTransform.localScale.z);
            }


            _coreFireTransform[randomCoreFireType - 1].position = new Vector3(shootX, shootY, shootZ);
            _ballFireTransform.position = new Vector3(shootX, shootY, shootZ);
            
            // Stopping first makes the clip restart from its start when a new shot comes before
            // the last one ends.
            if (_coreFireAnimation[randomCoreFireType - 1].isPlaying) {
                _coreFireAnimation[randomCoreFireType - 1].Stop();
            }
            _coreFireAnimation[randomCoreFireType - 1].Play (GUN_FIRE_ANI);
            if (_ballFireAnimation.isPlaying) {
                _ballFireAnimation.Stop();
            }
            _ballFireAnimation.Play (GUN_FIRE_ANI);

            // Restarts the shared core clock, so a rapid refire extends how long the core and ball
            // are shown.
            _coreAniPlayedTime = 0;
        }

        [NonSerialized] static string GUN_FIRE_ANI = "GunFire";

        /// <summary>
        /// Seconds the core and ball stay visible and follow the player after a shot.
        /// </summary>
        [NonSerialized] static float CORE_ANI_TIME = 0.15f;

        /// <summary>
        /// Minimum shot distance in units for a tracer, also subtracted from its flight length.
        /// </summary>
        [NonSerialized] static int SHOW_LINE_EFFECT_DISTANCE = 200;

        /// <summary>
        /// Tracer speed in units per second, used for both velocity and lifetime.
        /// </summary>
        [NonSerialized] static int SHOW_LINE_EFFECT_SPEED = 5000;

    }
}
