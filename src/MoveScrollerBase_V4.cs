/*
 * Turns touches into a 2D scroll position kept inside an allowed rectangle, with eased scrolls and
 * release momentum. HandleTouch follows one finger, starts a drag once it moves past a threshold
 * from where it touched down inside the window, and shifts the position by each touch delta times
 * the move ratio. Step runs every frame: it samples drag velocity from the motion collected since
 * the previous frame and advances any active scroll toward its target. On release, HandleEndMove
 * turns that velocity into a clamped scroll target. MoveToPos starts the same kind of scroll
 * directly, and SetWindow recomputes the limits and re-clamps according to the current state.
 */
using Godot;

public class MoveScrollerBase_V4
{
    /// <summary>
    /// Distance, in touch units from the touch-down point, the finger must travel before a drag
    /// starts.
    /// </summary>
    private const float MOVE_START_THRESHOLD = 20; 
    /// <summary>
    /// Number of ticks that momentum projects the release velocity forward, and also the divisor of
    /// each scroll's first step.
    /// </summary>
    private const float MOVE_CONTINUE_RATIO = 15;
    /// <summary>
    /// A scroll snaps to its target once within this distance times the move ratio.
    /// </summary>
    private const float STOP_SCROLL_RANGE = 1;
    /// <summary>
    /// Overshoot past the limits allowed while dragging; scroll targets and resting positions use
    /// no overshoot.
    /// </summary>
    private const float BUFFER = 10;

    /// <summary>
    /// Sentinel meaning no touch-down point is recorded.
    /// </summary>
    private static readonly Vector2 NULL_VECTOR2 = new Vector2(-100000000f, -100000000f);

    private readonly float _showingLeftX;
    private readonly float _showingRightX;
    private readonly float _showingTopY;
    private readonly float _showingBottomY;
    private readonly float _moveRatio;

    private float _windowLeftX;
    private float _windowRightX;
    private float _windowTopY;
    private float _windowBottomY;

    /// <summary>
    /// Limits for _position. On Y, top is the larger value and bottom the smaller.
    /// </summary>
    private float _allowLeftX;
    private float _allowRightX;
    private float _allowTopY;
    private float _allowBottomY;

    private Vector2 _position;
    private Vector2 _touchPointCurrentPosition;
    private Vector2 _touchPointLastPosition;
    private Vector2 _touchPointStartPosition;
    private Vector2 _touchPointInc;

    // Drag motion accumulated since the last Step call. It is sampled once per
    // frame, scaled to 1/60 s ticks, and is also used for the momentum after
    // the drag ends.
    private Vector2 _frameMotion;
    /// <summary>
    /// Set by DragTo and cleared by Step, so Step can tell a still finger from one that moved.
    /// </summary>
    private bool _hadMotionThisFrame;

    public MoveScrollerBase_V4(float overallWidth, float overallHeight, float tiltRadians,
        float windowLeftX, float windowRightX, float windowTopY, float windowBottomY,
        float showingLeftX, float showingRightX, float showingTopY, float showingBottomY,
        float moveRatio, int screenWidth, int screenHeight)
    {
        // Projects the content height by the tilt, e.g. a height of 1000 at 30 degrees gives 500,
        // so the Y limits are ±250.
        var worldHeight = overallHeight * Mathf.Sin(tiltRadians);
        // The showing rectangle is cut down to the content, which is centred on the origin.
        _showingLeftX = Mathf.Max(showingLeftX, -overallWidth / 2);
        _showingRightX = Mathf.Min(showingRightX, overallWidth / 2);
        _showingTopY = Mathf.Min(showingTopY, worldHeight / 2);
        _showingBottomY = Mathf.Max(showingBottomY, -worldHeight / 2);
        _moveRatio = moveRatio;

        // The state flags still hold their default false here, so SetWindow only computes the
        // limits and clamps the zero position before the next line centres it.
        SetWindow(windowLeftX, windowRightX, windowTopY, windowBottomY, screenWidth, screenHeight);
        _position = new Vector2((_allowLeftX + _allowRightX) / 2, (_allowTopY + _allowBottomY) / 2);
        _touchPointCurrentPosition = NULL_VECTOR2;
        _touchPointLastPosition = NULL_VECTOR2;
        _touchPointStartPosition = NULL_VECTOR2;
        _touchPointInc = Vector2.Zero;
        _isMoving = false;
        _isScrolling = false;
        _targetScrollPos = _position;
        _requestedScrollPos = _position;
        _fingerId = -1;
    }

    public void SetWindow(float windowLeftX, float windowRightX, float windowTopY, float windowBottomY,
        int screenWidth, int screenHeight)
    {
        _windowLeftX = windowLeftX;
        _windowRightX = windowRightX;
        _windowTopY = windowTopY;
        _windowBottomY = windowBottomY;

        // Limits are negated showing edges inset by half the screen and the buffer. With showing
        // -500..500, screen width 800 and buffer 10, X runs from -90 to 90. Integer halving drops
        // an odd pixel.
        _allowLeftX = -(_showingRightX - BUFFER - screenWidth / 2);
        _allowRightX = -(_showingLeftX + BUFFER + screenWidth / 2);
        _allowTopY = -(_showingBottomY + BUFFER + screenHeight / 2);
        _allowBottomY = -(_showingTopY - BUFFER - screenHeight / 2);

        // Content narrower than the screen collapses the X range to its midpoint. With showing
        // -300..300 and width 800, the limits 110 and -110 both become 0.
        if (_allowLeftX > _allowRightX)
        {
            _allowRightX = (_allowLeftX + _allowRightX) / 2;
            _allowLeftX = _allowRightX;
        }

        // Y is inverted relative to X, so the range is empty when top is below bottom.
        if (_allowTopY < _allowBottomY)
        {
            _allowTopY = (_allowTopY + _allowBottomY) / 2;
            _allowBottomY = _allowTopY;
        }

        // A drag keeps its buffered clamp, a scroll is re-targeted from its unclamped request, and
        // a resting position is hard-clamped.
        if (_isMoving)
        {
            _position = new Vector2(GetInBoundaryWithBufferX(_position.X, BUFFER), GetInBoundaryWithBufferY(_position.Y, BUFFER));
        }
        else if (_isScrolling)
        {
            MoveToPos(_requestedScrollPos.X, _requestedScrollPos.Y);
        }
        else
        {
            _position = new Vector2(GetInBoundaryWithBufferX(_position.X, 0f), GetInBoundaryWithBufferY(_position.Y, 0f));
        }
    }

    public Vector2 GetPosition()
    {
        return _position;
    }

    public bool IsActivating()
    {
        return _isScrolling || _isMoving;
    }

    public bool IsMoving()
    {
        return _isMoving;
    }

    public void SetToPos(float posX, float posY)
    {
        // Jumps at once and cancels any scroll; drag state is untouched.
        _position = new Vector2(GetInBoundaryWithBufferX(posX, 0f), GetInBoundaryWithBufferY(posY, 0f));
        _isScrolling = false;
    }

    public void MoveToPos(float posX, float posY)
    {
        _requestedScrollPos = new Vector2(posX, posY);
        _targetScrollPos = new Vector2(GetInBoundaryWithBufferX(posX, 0f), GetInBoundaryWithBufferY(posY, 0f));
        // A scroll's first step covers 1/15 of the distance per tick before easing slows it.
        _touchPointInc = (_targetScrollPos - _position) / MOVE_CONTINUE_RATIO;
        _scrollDistance = _targetScrollPos.DistanceTo(_position);
        // A target equal to the current position starts no scroll.
        _isScrolling = _scrollDistance != 0;
    }

    public void HandleTouch(MapTouch touch)
    {
        // A new finger id drops the old drag without momentum and forgets the old touch-down
        // point.
        if (_fingerId != touch.FingerId) 
        {
            _fingerId = touch.FingerId;
            _isMoving = false;
            _touchPointStartPosition = NULL_VECTOR2;
        }

        var touchPoint = touch.Position;
        // A touch outside the window ends an active drag with momentum and clears the touch-down
        // point.
        if (!(touchPoint.X <= _windowRightX && touchPoint.X >= _windowLeftX && touchPoint.Y <= _windowTopY && touchPoint.Y >= _windowBottomY))
        {
            if (_isMoving)
            {
                _isMoving = false;
                HandleEndMove();
            }

            _touchPointStartPosition = NULL_VECTOR2;
            return;
        }

        _touchPointCurrentPosition = touchPoint;
        switch (touch.Phase)
        {
            case MapTouchPhase.Began:
                // Any touch-down stops a running scroll.
                _isScrolling = false;
                if (!_isMoving)
                {
                    // Only the first Began records a start point while none is held.
                    if (_touchPointStartPosition == NULL_VECTOR2)
                    {
                        _touchPointStartPosition = _touchPointCurrentPosition;
                    }
                }
                break;
            case MapTouchPhase.Moved:
            case MapTouchPhase.Stationary:
                if (!_isMoving)
                {
                    // E.g. a start at (100,100) and a touch at (115,115) are about 21.2 apart, so
                    // the drag starts. This event moves nothing, and later deltas are measured
                    // from this point.
                    if (_touchPointStartPosition != NULL_VECTOR2 &&
                        _touchPointCurrentPosition.DistanceTo(_touchPointStartPosition) > MOVE_START_THRESHOLD)
                    {
                        _isMoving = true;
                        _touchPointLastPosition = _touchPointCurrentPosition;
                        _frameMotion = Vector2.Zero;
                    }
                }
                else
                {
                    DragTo(_touchPointCurrentPosition);
                }

                break;
            case MapTouchPhase.Ended:
            case MapTouchPhase.Canceled:
                if (_isMoving)
                {
                    // Fold in the final drag position that arrives with the
                    // ended event so the sampled frame motion is complete.
                    if (_touchPointCurrentPosition != _touchPointLastPosition)
                    {
                        DragTo(_touchPointCurrentPosition);
                    }

                    _isMoving = false;
                    if (_hadMotionThisFrame)
                    {
                        // Velocity comes from motion since the last Step. If the finger did not
                        // move after it, Step already set the velocity to zero, so there is no
                        // momentum.
                        _touchPointInc = _frameMotion / _lastFrames;
                    }

                    HandleEndMove();
                }

                _touchPointStartPosition = NULL_VECTOR2;
                break;
        }
    }

    private void DragTo(Vector2 current)
    {
        // The position moves by delta times the move ratio, but _frameMotion stays in raw touch
        // units; the ratio is applied again when momentum is projected.
        var deltaPos = (current - _touchPointLastPosition) * _moveRatio;
        _position.X = GetInBoundaryWithBufferX(_position.X + deltaPos.X, BUFFER);
        _position.Y = GetInBoundaryWithBufferY(_position.Y + deltaPos.Y, BUFFER);
        _frameMotion += current - _touchPointLastPosition;
        _hadMotionThisFrame = true;
        _touchPointLastPosition = current;
    }

    /// <summary>Called once per render frame with its delta, in seconds.</summary>
    public void Step(float delta)
    {
        // Frame time in 60 Hz ticks, e.g. 1/30 s gives 2. The floor avoids division by zero.
        var frames = Mathf.Max(delta * 60f, 0.0001f);
        _lastFrames = frames;

        if (_isMoving)
        {
            // Velocity in touch units per tick, consumed on release.
            _touchPointInc = _hadMotionThisFrame ? _frameMotion / frames : Vector2.Zero;
        }

        _frameMotion = Vector2.Zero;
        _hadMotionThisFrame = false;

        if (!_isScrolling)
        {
            return;
        }

        var distance = _targetScrollPos.DistanceTo(_position);
        // The Lerp weight is the fraction already travelled, so speed falls from full toward zero
        // near the target. E.g. halfway with an increment of 10 and a ratio of 1 gives 5 per tick.
        // Capping frames at 4 limits the jump after a long frame.
        var moveInc = _touchPointInc.Lerp(Vector2.Zero, 1.0f - distance / _scrollDistance) * _moveRatio *
                      Mathf.Min(frames, 4f);
        // A step that would overshoot lands exactly on the target instead.
        if (moveInc.Length() >= distance)
        {
            moveInc = _targetScrollPos - _position;
        }

        _position += moveInc;
        // Snaps the remaining small gap, since eased steps shrink toward zero near the end.
        if (_targetScrollPos.DistanceTo(_position) < STOP_SCROLL_RANGE * _moveRatio)
        {
            _position = _targetScrollPos;
            _isScrolling = false;
        }
    }

    private void HandleEndMove()
    {
        // Momentum coasts about 15 ticks of the release velocity, scaled to world units; the
        // unclamped request is kept so SetWindow can re-clamp it later.
        _requestedScrollPos = _position + 
                              _touchPointInc * _moveRatio * MOVE_CONTINUE_RATIO;
        // The target is clamped without the buffer, so momentum ends inside the limits and an
        // overshoot from dragging is pulled back. E.g. an increment of (4,0) with a ratio of 2
        // projects +120 in X before clamping.
        _targetScrollPos = new Vector2(
            GetInBoundaryWithBufferX(_position.X + _touchPointInc.X * _moveRatio * MOVE_CONTINUE_RATIO, 0f),
            GetInBoundaryWithBufferY(_position.Y + _touchPointInc.Y * _moveRatio * MOVE_CONTINUE_RATIO, 0f));
        // The increment is recomputed from the clamped distance so the scroll starts at 1/15 of
        // it, as MoveToPos does.
        _touchPointInc = (_targetScrollPos - _position) / MOVE_CONTINUE_RATIO;
        _scrollDistance = _targetScrollPos.DistanceTo(_position);
        _isScrolling = _scrollDistance != 0;
    }

    public float GetInBoundaryWithBufferX(float x, float buffer)
    {
        // The limits are widened by the buffer on both sides.
        if (x > _allowRightX + buffer) return _allowRightX + buffer;
        if (x < _allowLeftX - buffer) return _allowLeftX - buffer;
        return x;
    }

    public float GetInBoundaryWithBufferY(float y, float buffer)
    {
        // Top is the upper Y limit, so larger values are cut there.
        if (y > _allowTopY + buffer) return _allowTopY + buffer;
        if (y < _allowBottomY - buffer) return _allowBottomY - buffer;
        return y;
    }
    
    private bool _isMoving;
    private bool _isScrolling;
    private Vector2 _targetScrollPos;
    private Vector2 _requestedScrollPos;
    private float _scrollDistance;
    /// <summary>
    /// Starts at 1 so a release before the first Step divides frame motion by one tick.
    /// </summary>
    private float _lastFrames = 1;
    /// <summary>
    /// -1 means no finger has been seen yet, so the first touch always takes the reset path.
    /// </summary>
    private int _fingerId;
}
