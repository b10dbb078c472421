using System;

namespace ZG
{
    /// <summary>
    /// The level's main camera: where it looks, its background colour, and the shake that hits
    /// start. The shake moves the camera around its resting position until its time runs out.
    /// </summary>
    [Serializable]
    public class BasicCamera
    {
        /// <summary>One unit of shake, in world units (screen pixels at the level's scale).</summary>
        [NonSerialized] public static float CAMERA_SHAKE_RATIO = 4.0f;

        private readonly Camera _camera;
        private readonly Transform _transform;
        private Vector3 _position;
        private float _shakeTimeLeft;
        private float _shakeRange;

        public BasicCamera(GameObject cameraObject)
        {
            _transform = cameraObject.transform;
            _camera = (Camera)cameraObject.GetComponent(typeof(Camera));
            _position = _transform.position;
        }

        public virtual Camera GetCamera()
        {
            return _camera;
        }

        /// <summary>The resting position, without the shake.</summary>
        public virtual Vector3 GetPosition()
        {
            return _position;
        }

        public virtual void SetPosition(Vector3 position)
        {
            _position = position;
            _transform.position = position;
        }

        public virtual void SetBackGroundColor(Color color)
        {
            _camera.backgroundColor = color;
        }

        /// <summary>A new shake replaces a weaker one that is still going.</summary>
        public virtual void ActShakeEffect(float time, float range)
        {
            if (_shakeTimeLeft > 0 && _shakeRange > range)
            {
                return;
            }
            _shakeTimeLeft = time;
            _shakeRange = range;
        }

        public virtual void Core()
        {
            if (_shakeTimeLeft > 0)
            {
                _shakeTimeLeft -= Time.deltaTime;
                _transform.position = _position + new Vector3(Random.Range(-_shakeRange, _shakeRange), Random.Range(-_shakeRange, _shakeRange), 0);
            }
            else
            {
                _transform.position = _position;
            }
        }
    }
}
