/// <summary>The phase of a MapTouch, named as Unity's touch phases.</summary>
public enum MapTouchPhase
{
    Began,
    Moved,
    Stationary,
    Ended,
    Canceled
}
