/*
 * Drives a container explosion particle on a shrunken transform, plays its animation at 1.6 times
 * speed and starts a fade flash near the end. The constructor builds this state, Core counts down
 * the remaining time each frame and triggers the flash, and SetInActive resets everything so the
 * particle can be reused.
 */
using System;

namespace ZG
{
    [Serializable]
    public class ContainerExplodeEffectParticle : BasePreAnimatedParticle
    {
        [NonSerialized]
        private static float FADE_OUT_TIME = 1.25f; //当动画还剩这么多时间的时候，开始淡出

        [NonSerialized]
        private static float ANI_SPEED = 1.6f; //动画倍速

        protected Flasher _fadeFlasher;

        /// <summary>
        /// ShrinkTransform runs inside the base call, so the base constructor already receives the
        /// transform scaled to 0.65.
        /// </summary>
        public ContainerExplodeEffectParticle(Transform particleTransform, int typeID, int runtimeID) : base(ShrinkTransform(particleTransform), typeID, runtimeID)
        {
            _particleAnimation[ParticleData.PARTICLE_ANIMATION_NAME[GetTypeID()]].speed = ANI_SPEED; //倍速动画
            // Remaining time is divided by the same factor so it matches real playback; for
            // example, 4 seconds becomes 2.5.
            _aniLeftTime = _aniLeftTime / ANI_SPEED;
            _fadeFlasher = new Flasher((Renderer)_particleTransform.GetComponentInChildren(typeof(Renderer)), ParticleData.CONTAINER_EXPLODE_FLASH_COLOR, ParticleData.CONTAINER_EXPLODE_FLASH_UP_TIME, ParticleData.CONTAINER_EXPLODE_FLASH_HOLD_TIME,
                ParticleData.CONTAINER_EXPLODE_FLASH_DOWN_TIME, Flasher.MAINCOLOR);
        }

        private static Transform ShrinkTransform(Transform particleTransform)
        {
            particleTransform.localScale = Vector3.one * 0.65f; //整个特效体积稍微小一点
            return particleTransform;
        }

        public override void Core()
        {
            if (IsActive())
            {
                _aniLeftTime -= Time.deltaTime;
                // The IsActing check keeps the flash from restarting every frame once the
                // remaining time drops to 1.25 seconds or less.
                if (_aniLeftTime <= FADE_OUT_TIME && !_fadeFlasher.IsActing())
                {
                    _fadeFlasher.ActFlash(ParticleData.CONTAINER_EXPLODE_FLASH_TIMES);
                }
                _fadeFlasher.Core();
            }
        }

        public override void SetInActive()
        {
            // Deactivating a particle that is already inactive throws.
            if (!_isActive)
            {
                throw new Exception(MoleExceptions.INVALID_STATE_EXCEPTION);
            }
            _isActive = false;
            _particleTransform.position = new Vector3(_particleTransform.position.x, _particleTransform.position.y, GlobalVars.CAMERA_INVISIBLE_Z);
            // Rewinding the clip and resetting the flasher lets the next activation start from the
            // beginning.
            _particleAnimation[ParticleData.PARTICLE_ANIMATION_NAME[GetTypeID()]].time = 0f;
            _particleAnimation.Stop();
            _fadeFlasher.Reset();
        }
    }
}
