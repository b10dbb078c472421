/*
 * Godot-side callers queue raw pointer events through the internal Queue methods, and
 * SetVirtualTouch queues synthetic ones. BeginFrame, called once per frame with the screen height,
 * drains that queue into _active, which is keyed by finger id. It then publishes the sorted
 * _touches list that touchCount, touches and GetTouch read. BeforeInputFrame fires before the
 * queue is drained, so a handler that calls SetVirtualTouch is applied in the same frame. Reset
 * clears all state, virtual touches included.
 */
using Godot;

namespace ZG
{
    // Touch input shim. Godot's input callbacks are queued and replayed into
    // Unity's touch model once per frame. Events that land in the same frame
    // are applied in order; several Moved samples collapse into one touch whose
    // deltaPosition covers them all. There is no accelerometer, so acceleration
    // is always zero.
    public static class Input
    {
        /// <summary>
        /// Rebuilt on each BeginFrame and sorted by fingerId.
        /// </summary>
        private static readonly System.Collections.Generic.List<Touch> _touches = new();
        /// <summary>
        /// Persists across frames; a touch that ended or was canceled stays one frame so readers
        /// see that phase.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<int, Touch> _active = new();
        /// <summary>
        /// Kind 0 is down, 1 move, 2 up and 3 cancel; Pos is in Godot's top-origin coordinates.
        /// </summary>
        private static readonly System.Collections.Generic.List<(int Id, Godot.Vector2 Pos, int Kind)> _events = new();
        public static int touchCount => _touches.Count;
        public static Touch[] touches => _touches.ToArray();
        public static bool multiTouchEnabled { get; set; } = true;
        public static Touch GetTouch(int index) => _touches[index];
        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration => Vector3.zero;

        internal static void QueueDown(int id, Godot.Vector2 pos) => _events.Add((id, pos, 0));
        internal static void QueueMove(int id, Godot.Vector2 pos) => _events.Add((id, pos, 1));
        internal static void QueueUp(int id, Godot.Vector2 pos) => _events.Add((id, pos, 2));
        internal static void QueueCancel(int id) => _events.Add((id, Godot.Vector2.Zero, 3));
        /// <summary>
        /// Stays true through the frame in which the touch ends, until the next BeginFrame removes
        /// it.
        /// </summary>
        internal static bool IsDown(int id) => _active.ContainsKey(id);

        public static event System.Action BeforeInputFrame;

        /// <summary>
        /// Last Unity-space position of each virtual id; an id being present means it is held.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<int, Vector2> _virtual = new();

        // Injects a per-frame synthetic pointer.
        // Pass null to release. The position is in Unity space with origin
        // BOTTOM-left, so SetVirtualTouch(0, new Vector2(x, 0)) is the bottom
        // edge. Converted to Godot's top-origin screen space each frame.
        public static void SetVirtualTouch(int id, Vector2? pos)
        {
            // Only changes queue events: the first position queues Down, later calls queue Move
            // only if the position differs, and null queues Up at the last position; null for an
            // id that is not held does nothing.
            bool was = _virtual.TryGetValue(id, out var prev);
            if (pos != null)
            {
                var p = pos.Value;
                if (!was) QueueDownUnity(id, p);
                else if (prev.x != p.x || prev.y != p.y) QueueMoveUnity(id, p);
                _virtual[id] = p;
            }
            else if (was)
            {
                QueueUpUnity(id, prev);
                _virtual.Remove(id);
            }
        }

        public static bool IsVirtualTouchHeld(int id) => _virtual.ContainsKey(id);

        /// <summary>
        /// Uses the height from the previous BeginFrame, or 640 before the first frame. With height
        /// 640, Unity y 0 becomes Godot y 640, and BeginFrame flips it back.
        /// </summary>
        private static Godot.Vector2 ToGodotScreen(Vector2 p) => new Godot.Vector2(p.x, _lastScreenHeight - p.y);
        private static void QueueDownUnity(int id, Vector2 p) => _events.Add((id, ToGodotScreen(p), 0));
        private static void QueueMoveUnity(int id, Vector2 p) => _events.Add((id, ToGodotScreen(p), 1));
        private static void QueueUpUnity(int id, Vector2 p) => _events.Add((id, ToGodotScreen(p), 2));
        private static float _lastScreenHeight = 640f;

        internal static void BeginFrame(float screenHeight)
        {
            _lastScreenHeight = screenHeight;
            // Handler exceptions are logged and swallowed so the frame's input is still processed.
            try { BeforeInputFrame?.Invoke(); } catch (System.Exception e) { Godot.GD.PushError(e.ToString()); }
            _touches.Clear();
            // Ended and Canceled touches from last frame are collected first and removed after,
            // since the map can't change while it is being enumerated.
            var dead = new System.Collections.Generic.List<int>();
            foreach (var (id, t) in _active)
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) dead.Add(id);
            foreach (var id in dead) _active.Remove(id);
            // Survivors reset to Stationary with zero delta before events upgrade them; the loop
            // walks a copy of the keys because entries are written back inside it.
            foreach (var id in new System.Collections.Generic.List<int>(_active.Keys))
            {
                var t = _active[id];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                _active[id] = t;
            }
            foreach (var (id, godotPos, kind) in _events)
            {
                var pos = new Vector2(godotPos.X, screenHeight - godotPos.Y);
                switch (kind)
                {
                    case 0:
                        // Down replaces any touch with the same id and starts it with zero delta.
                        _active[id] = new Touch { fingerId = id, position = pos, phase = TouchPhase.Began, tapCount = 1 };
                        break;
                    case 1:
                        if (_active.TryGetValue(id, out var mv))
                        {
                            // Deltas add up within a frame: moves from (10,10) to (15,10) then
                            // (20,12) give (10,2). Began is kept so a touch that starts and moves
                            // in one frame still reports Began.
                            mv.deltaPosition += pos - mv.position;
                            mv.position = pos;
                            if (mv.phase != TouchPhase.Began) mv.phase = TouchPhase.Moved;
                            _active[id] = mv;
                        }
                        break;
                    case 2:
                        if (_active.TryGetValue(id, out var up))
                        {
                            // Up adds the final displacement, and Ended overrides Began, so a down
                            // and up in one frame shows only Ended.
                            up.deltaPosition += pos - up.position;
                            up.position = pos;
                            up.phase = TouchPhase.Ended;
                            _active[id] = up;
                        }
                        break;
                    case 3:
                        if (_active.TryGetValue(id, out var ca))
                        {
                            // Cancel leaves position and delta as they were; move, up or cancel
                            // for an unknown id is ignored.
                            ca.phase = TouchPhase.Canceled;
                            _active[id] = ca;
                        }
                        break;
                }
            }
            _events.Clear();
            foreach (var kv in _active) _touches.Add(kv.Value);
            _touches.Sort((a, b) => a.fingerId.CompareTo(b.fingerId));
            // Takes the highest fingerId's position, and is left unchanged when there are no
            // touches.
            if (_touches.Count > 0) mousePosition = _touches[^1].position;
        }

        internal static void Reset()
        {
            _touches.Clear();
            _active.Clear();
            _events.Clear();
            _virtual.Clear();
        }

        public static bool GetKey(string name) => false;
        public static bool GetKeyDown(string name) => false;
        /// <summary>
        /// Ignores b and reports only whether finger id 0 is active.
        /// </summary>
        public static bool GetMouseButton(int b) => _active.ContainsKey(0);
    }
}
