using System;

namespace ZG
{
    /// <summary>
    /// The on-screen controls read from ZG.Input's touches: a stick on the left half of the screen
    /// (a touch that begins there; its way from where it began gives the move angle) and the weapon
    /// buttons, circles on the right (ids 1 to 3, down while a touch is on them).
    /// </summary>
    [Serializable]
    public class TouchController : IController
    {
        [NonSerialized] public static int STICK_DEAD_ZONE = 10;
        /// <summary>The buttons' centres, from the bottom-right corner of the screen, by id - 1.</summary>
        [NonSerialized] public static Vector2[] BUTTON_FROM_CORNER = new Vector2[] { new Vector2(90, 90), new Vector2(230, 70), new Vector2(90, 230) };

        private int _stickFinger = -1;
        private Vector2 _stickOrigin;
        private Vector2 _stickNow;

        /// <summary>Reads this frame's touches; the player calls it once a frame.</summary>
        public virtual void Core()
        {
            bool held = false;
            foreach (Touch t in Input.touches)
            {
                bool ending = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
                if (t.fingerId == _stickFinger)
                {
                    held = !ending && Vector2.Distance(t.position, _stickOrigin) <= InLevelUIData.STICK_BUTTON_LEAVE_RADIUS;
                    _stickNow = t.position;
                }
                else if (_stickFinger < 0 && t.phase == TouchPhase.Began && t.position.x < Screen.width / 2f)
                {
                    _stickFinger = t.fingerId;
                    _stickOrigin = _stickNow = t.position;
                    held = true;
                }
            }
            if (!held)
            {
                _stickFinger = -1;
            }
        }

        public virtual int GetButtonStateByID(int btnID)
        {
            var center = new Vector2(Screen.width - BUTTON_FROM_CORNER[btnID - 1].x, BUTTON_FROM_CORNER[btnID - 1].y);
            foreach (Touch t in Input.touches)
            {
                if (t.fingerId != _stickFinger && t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled &&
                    Vector2.Distance(t.position, center) <= InLevelUIData.FUNCTION_BUTTON_RADIUS)
                {
                    return GlobalVars.BUTTON_DOWN;
                }
            }
            return GlobalVars.BUTTON_UP;
        }

        /// <summary>Degrees from the screen's right, counter-clockwise: up the screen is deeper into the level.</summary>
        public virtual int GetMoveAngle()
        {
            Vector2 d = _stickNow - _stickOrigin;
            return (int)Math.Round(Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
        }

        public virtual bool IsMoving()
        {
            return _stickFinger >= 0 && Vector2.Distance(_stickNow, _stickOrigin) > STICK_DEAD_ZONE;
        }
    }
}
