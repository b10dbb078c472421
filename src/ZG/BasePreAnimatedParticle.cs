using System;

namespace ZG
{
    /// <summary>
    /// An effect whose motion is an animation clip made beforehand: it plays once from its creation;
    /// the level sets it inactive when the clip's time is up.
    /// </summary>
    [Serializable]
    public class BasePreAnimatedParticle
    {
        protected Transform _particleTransform;
        protected Animation _particleAnimation;
        protected float _aniLeftTime;
        protected bool _isActive;
        private readonly int _typeID;

        public BasePreAnimatedParticle(Transform particleTransform, int typeID, int runtimeID)
        {
            _particleTransform = particleTransform;
            _typeID = typeID;
            _particleAnimation = (Animation)particleTransform.GetComponent(typeof(Animation));
            string name = ParticleData.PARTICLE_ANIMATION_NAME[typeID];
            _aniLeftTime = _particleAnimation[name].length;
            _particleAnimation.Play(name);
            _isActive = true;
        }

        public virtual int GetTypeID()
        {
            return _typeID;
        }

        public virtual bool IsActive()
        {
            return _isActive;
        }

        /// <summary>The clip's time is up.</summary>
        public virtual bool IsOver()
        {
            return _aniLeftTime <= 0;
        }

        public virtual void Core()
        {
            if (_isActive)
            {
                _aniLeftTime -= Time.deltaTime;
            }
        }

        public virtual void SetInActive()
        {
            _isActive = false;
            _particleAnimation.Stop();
        }
    }
}
