using System;

namespace ZG
{
    /// <summary>
    /// The ground of a scene suite: PLATFORM_VIEW_NUM views (the scene view's children Platform1,
    /// Platform2, ...) laid side by side along x, PLATFORM_SIZE.x wide and PLATFORM_SIZE.y deep from
    /// PLATFORM_START_Z, at PLATFORM_OFFSET_Y. The row starts at the tile under the camera's left
    /// edge less PLATFORM_CAMERA_BORDER, so a view left that far behind moves to the other end and
    /// the row stays under the camera. The items (children Item1, Item2, ..., PLATFROM_ITEM_NUM of
    /// them) stand on the ground at a random depth in PLATFORM_ITEM_Z_RANGE; one left behind the
    /// same border comes back ahead of the view, up to PLATFORM_ITEM_RANDOM_INTERVAL further on.
    /// </summary>
    [Serializable]
    public class Platform
    {
        private BasicCamera _camera;
        private Transform[] _views;
        private Transform[] _items;
        private Vector2 _size;
        private float _startZ;
        private float _offsetY;
        private float _border;
        private float _itemInterval;
        private Vector2 _itemZRange;

        public Platform(int sceneSuiteID, Transform sceneTransform, BasicCamera camera)
        {
            int i;

            _camera = camera;
            _size = SceneData.SelectBySuite(sceneSuiteID, Scene_06_Data.PLATFORM_SIZE, Scene_07_Data.PLATFORM_SIZE, Scene_08_Data.PLATFORM_SIZE,
                Scene_09_Data.PLATFORM_SIZE, Scene_10_Data.PLATFORM_SIZE, Scene_11_Data.PLATFORM_SIZE);
            _startZ = SceneData.SelectBySuite(sceneSuiteID, Scene_06_Data.PLATFORM_START_Z, Scene_07_Data.PLATFORM_START_Z, Scene_08_Data.PLATFORM_START_Z,
                Scene_09_Data.PLATFORM_START_Z, Scene_10_Data.PLATFORM_START_Z, Scene_11_Data.PLATFORM_START_Z);
            _offsetY = SceneData.SelectBySuite(sceneSuiteID, Scene_06_Data.PLATFORM_OFFSET_Y, Scene_07_Data.PLATFORM_OFFSET_Y, Scene_08_Data.PLATFORM_OFFSET_Y,
                Scene_09_Data.PLATFORM_OFFSET_Y, Scene_10_Data.PLATFORM_OFFSET_Y, Scene_11_Data.PLATFORM_OFFSET_Y);
            _border = SceneData.SelectBySuite(sceneSuiteID, Scene_06_Data.PLATFORM_CAMERA_BORDER, Scene_07_Data.PLATFORM_CAMERA_BORDER, Scene_08_Data.PLATFORM_CAMERA_BORDER,
                Scene_09_Data.PLATFORM_CAMERA_BORDER, Scene_10_Data.PLATFORM_CAMERA_BORDER, Scene_11_Data.PLATFORM_CAMERA_BORDER);
            _itemInterval = SceneData.SelectBySuite(sceneSuiteID, Scene_06_Data.PLATFORM_ITEM_RANDOM_INTERVAL, Scene_07_Data.PLATFORM_ITEM_RANDOM_INTERVAL,
                Scene_08_Data.PLATFORM_ITEM_RANDOM_INTERVAL, Scene_09_Data.PLATFORM_ITEM_RANDOM_INTERVAL, Scene_10_Data.PLATFORM_ITEM_RANDOM_INTERVAL,
                Scene_11_Data.PLATFORM_ITEM_RANDOM_INTERVAL);
            _itemZRange = SceneData.SelectBySuite(sceneSuiteID, Scene_06_Data.PLATFORM_ITEM_Z_RANGE, Scene_07_Data.PLATFORM_ITEM_Z_RANGE,
                Scene_08_Data.PLATFORM_ITEM_Z_RANGE, Scene_09_Data.PLATFORM_ITEM_Z_RANGE, Scene_10_Data.PLATFORM_ITEM_Z_RANGE, Scene_11_Data.PLATFORM_ITEM_Z_RANGE);

            _views = new Transform[SceneData.SelectBySuite(sceneSuiteID, Scene_06_Data.PLATFORM_VIEW_NUM, Scene_07_Data.PLATFORM_VIEW_NUM,
                Scene_08_Data.PLATFORM_VIEW_NUM, Scene_09_Data.PLATFORM_VIEW_NUM, Scene_10_Data.PLATFORM_VIEW_NUM, Scene_11_Data.PLATFORM_VIEW_NUM)];
            for (i = 0; i < _views.Length; i++)
                _views[i] = sceneTransform.Find("Platform" + (i + 1));

            // Items start spread over the view from its left edge on.
            _items = new Transform[SceneData.SelectBySuite(sceneSuiteID, Scene_06_Data.PLATFROM_ITEM_NUM, Scene_07_Data.PLATFROM_ITEM_NUM,
                Scene_08_Data.PLATFROM_ITEM_NUM, Scene_09_Data.PLATFROM_ITEM_NUM, Scene_10_Data.PLATFROM_ITEM_NUM, Scene_11_Data.PLATFROM_ITEM_NUM)];
            for (i = 0; i < _items.Length; i++)
            {
                _items[i] = sceneTransform.Find("Item" + (i + 1));
                PlaceItem(_items[i], ViewLeft());
            }
            Core();
        }

        public virtual void Core()
        {
            // View i takes the tile of the row whose index is i modulo the number of views, so a
            // view moves only when it leaves one end of the row for the other.
            int count = _views.Length;
            int first = (int)MathF.Floor((ViewLeft() - _border) / _size.x);
            for (int i = 0; i < count; i++)
            {
                int tile = first + ((i - first) % count + count) % count;
                _views[i].localPosition = new Vector3((tile + 0.5f) * _size.x, _offsetY, _startZ + _size.y * 0.5f);
            }

            Camera camera = _camera.GetCamera();
            foreach (Transform item in _items)
                if (item.localPosition.x < ViewLeft() - _border)
                    PlaceItem(item, _camera.GetPosition().x + camera.orthographicSize * camera.aspect + _border);
        }

        /// <summary>Drops the references; the views and items go with the scene view.</summary>
        public virtual void Destroy()
        {
            _camera = null;
            _views = null;
            _items = null;
        }

        private float ViewLeft()
        {
            Camera camera = _camera.GetCamera();
            return _camera.GetPosition().x - camera.orthographicSize * camera.aspect;
        }

        private void PlaceItem(Transform item, float fromX)
        {
            item.localPosition = new Vector3(fromX + Random.Range(0f, _itemInterval), _offsetY, Random.Range(_itemZRange.x, _itemZRange.y));
        }
    }
}
