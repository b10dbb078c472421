using System;

namespace ZG
{
    /// <summary>
    /// One scenery layer of a scene suite: the scene view's child named by LANDSCAPE_PATH_LIST,
    /// placed at LANDSCAPE_INIT_POS while the camera is where it was when the layer was built. As the
    /// camera moves, the layer follows it by LANDSCAPE_CAMERA_FOLLOW_RATIO (0 keeps it with the
    /// ground, nearer 1 makes it look farther away). The layer repeats every LANDSCAPE_INTERVAL
    /// along x, and of its copies it shows the first whose right edge (from LANDSCAPE_SIZE) is not
    /// behind the camera's left edge: a layer that leaves the view on the left comes back one
    /// interval on. An interval wider than any level means a layer that never comes back.
    /// </summary>
    [Serializable]
    public class BaseLandScape
    {
        private BasicCamera _camera;
        private Transform _transform;
        private Vector3 _cameraOrigin;
        private Vector3 _initPosition;
        private Vector2 _followRatio;
        private float _halfWidth;
        private float _interval;

        public BaseLandScape(int sceneSuiteID, int index, BasicCamera camera, Transform sceneTransform)
        {
            _camera = camera;
            _cameraOrigin = camera.GetPosition();
            _transform = sceneTransform.Find(SceneData.SelectBySuite(sceneSuiteID, Scene_06_Data.LANDSCAPE_PATH_LIST, Scene_07_Data.LANDSCAPE_PATH_LIST,
                Scene_08_Data.LANDSCAPE_PATH_LIST, Scene_09_Data.LANDSCAPE_PATH_LIST, Scene_10_Data.LANDSCAPE_PATH_LIST, Scene_11_Data.LANDSCAPE_PATH_LIST)[index]);
            _initPosition = SceneData.SelectBySuite(sceneSuiteID, Scene_06_Data.LANDSCAPE_INIT_POS, Scene_07_Data.LANDSCAPE_INIT_POS,
                Scene_08_Data.LANDSCAPE_INIT_POS, Scene_09_Data.LANDSCAPE_INIT_POS, Scene_10_Data.LANDSCAPE_INIT_POS, Scene_11_Data.LANDSCAPE_INIT_POS)[index];
            _followRatio = SceneData.SelectBySuite(sceneSuiteID, Scene_06_Data.LANDSCAPE_CAMERA_FOLLOW_RATIO, Scene_07_Data.LANDSCAPE_CAMERA_FOLLOW_RATIO,
                Scene_08_Data.LANDSCAPE_CAMERA_FOLLOW_RATIO, Scene_09_Data.LANDSCAPE_CAMERA_FOLLOW_RATIO, Scene_10_Data.LANDSCAPE_CAMERA_FOLLOW_RATIO,
                Scene_11_Data.LANDSCAPE_CAMERA_FOLLOW_RATIO)[index];
            _halfWidth = SceneData.SelectBySuite(sceneSuiteID, Scene_06_Data.LANDSCAPE_SIZE, Scene_07_Data.LANDSCAPE_SIZE,
                Scene_08_Data.LANDSCAPE_SIZE, Scene_09_Data.LANDSCAPE_SIZE, Scene_10_Data.LANDSCAPE_SIZE, Scene_11_Data.LANDSCAPE_SIZE)[index].x * 0.5f;
            _interval = SceneData.SelectBySuite(sceneSuiteID, Scene_06_Data.LANDSCAPE_INTERVAL, Scene_07_Data.LANDSCAPE_INTERVAL,
                Scene_08_Data.LANDSCAPE_INTERVAL, Scene_09_Data.LANDSCAPE_INTERVAL, Scene_10_Data.LANDSCAPE_INTERVAL, Scene_11_Data.LANDSCAPE_INTERVAL)[index];
            Core();
        }

        public virtual void Core()
        {
            Vector3 cameraPosition = _camera.GetPosition();
            Camera camera = _camera.GetCamera();
            float viewLeft = cameraPosition.x - camera.orthographicSize * camera.aspect;
            float x = _initPosition.x + (cameraPosition.x - _cameraOrigin.x) * _followRatio.x;
            x += _interval * MathF.Ceiling((viewLeft - _halfWidth - x) / _interval);
            _transform.localPosition = new Vector3(x, _initPosition.y + (cameraPosition.y - _cameraOrigin.y) * _followRatio.y, _initPosition.z);
        }

        /// <summary>Drops the references; the layer's object goes with the scene view.</summary>
        public virtual void Destroy()
        {
            _camera = null;
            _transform = null;
        }
    }
}
