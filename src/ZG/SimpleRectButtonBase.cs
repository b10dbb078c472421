using System;

namespace ZG
{
    /// <summary>
    /// A button of the in-level UI made of an up and a down view, pressed by a touch inside the
    /// rectangle of its size around the up view (in HUD coordinates). The down view shows while it is
    /// held; letting go inside activates it. A button whose dialog is hidden (moved to
    /// CAMERA_INVISIBLE_Z) takes no touches.
    /// </summary>
    [Serializable]
    public class SimpleRectButtonBase
    {
        private readonly Transform _upView;
        private readonly Transform _downView;
        private readonly int _width;
        private readonly int _height;
        private int _fingerID = -1;

        public SimpleRectButtonBase(Transform upView, Transform downView, int width, int height)
        {
            _upView = upView;
            _downView = downView;
            _width = width;
            _height = height;
            ShowDown(false);
        }

        public virtual void OnDownHandler()
        {
        }

        public virtual void OnActiveHandler()
        {
        }

        public virtual void Core()
        {
            if (_upView.position.z <= GlobalVars.CAMERA_INVISIBLE_Z / 2)
            {
                _fingerID = -1;
                return;
            }
            foreach (Touch t in Input.touches)
            {
                bool inside = Contains(GlobalVars.ScreenToHUD(t.position));
                if (_fingerID < 0 && t.phase == TouchPhase.Began && inside)
                {
                    _fingerID = t.fingerId;
                    ShowDown(true);
                    OnDownHandler();
                }
                else if (t.fingerId == _fingerID && (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled))
                {
                    _fingerID = -1;
                    ShowDown(false);
                    if (inside && t.phase == TouchPhase.Ended)
                    {
                        OnActiveHandler();
                    }
                }
            }
        }

        private bool Contains(Vector2 hud)
        {
            Vector3 c = _upView.position;
            return Mathf.Abs(hud.x - c.x) <= _width / 2f && Mathf.Abs(hud.y - c.y) <= _height / 2f;
        }

        private void ShowDown(bool down)
        {
            _upView.localScale = down ? Vector3.zero : Vector3.one;
            _downView.localScale = down ? Vector3.one : Vector3.zero;
        }
    }
}
