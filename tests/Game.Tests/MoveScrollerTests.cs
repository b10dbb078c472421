using Godot;
using Xunit;

namespace Game.Tests;

public class MoveScrollerTests
{
    // A 2000x1000 map shown whole, untilted (sin(pi/2) = 1), through an 800x600 screen window:
    // the position may range over x in [-590, 590] and y in [-190, 190].
    private static MoveScrollerBase_V4 Scroller(float moveRatio = 1) =>
        new(2000, 1000, Mathf.Pi / 2, 0, 800, 600, 0, -1000, 1000, 500, -500, moveRatio, 800, 600);

    private static void Touch(MoveScrollerBase_V4 s, MapTouchPhase phase, float x, float y) =>
        s.HandleTouch(new MapTouch { FingerId = 1, Position = new Vector2(x, y), Phase = phase });

    private static void Settle(MoveScrollerBase_V4 s)
    {
        for (int i = 0; i < 600 && s.IsActivating(); i++) s.Step(1f / 60f);
    }

    [Fact]
    public void ADragPansPastTheThresholdAndAReleaseCoastsInsideTheBounds()
    {
        var s = Scroller();
        Touch(s, MapTouchPhase.Began, 100, 300);
        Touch(s, MapTouchPhase.Moved, 110, 300);
        Assert.False(s.IsMoving());   // 10 px: still a tap
        Touch(s, MapTouchPhase.Moved, 130, 300);
        Assert.True(s.IsMoving());
        Assert.Equal(0, s.GetPosition().X);   // motion before the threshold is dropped
        s.Step(1f / 60f);
        Touch(s, MapTouchPhase.Moved, 460, 300);
        Assert.Equal(330, s.GetPosition().X);
        s.Step(1f / 60f);
        Touch(s, MapTouchPhase.Ended, 490, 300);
        Assert.False(s.IsMoving());
        Assert.True(s.IsActivating());   // coasting 15 ticks of 30 px, to 810, held at the bound
        Settle(s);
        Assert.False(s.IsActivating());
        Assert.Equal(new Vector2(590, 0), s.GetPosition());

        // At half a map unit per pixel, a 30 px drag moves 15 and its release coasts 15 ticks of
        // 30 px as 225 units.
        var half = Scroller(0.5f);
        Touch(half, MapTouchPhase.Began, 100, 300);
        Touch(half, MapTouchPhase.Moved, 130, 300);
        half.Step(1f / 60f);
        Touch(half, MapTouchPhase.Moved, 160, 300);
        half.Step(1f / 60f);
        Touch(half, MapTouchPhase.Ended, 160, 300);
        Settle(half);
        Assert.Equal(240f, half.GetPosition().X, 2);
    }

    [Fact]
    public void MoveToPosScrollsOverFramesAndSetWindowReclamps()
    {
        var s = Scroller();
        s.MoveToPos(-5000, 100);
        s.Step(1f / 60f);
        Assert.InRange(s.GetPosition().X, -589, -1);
        Settle(s);
        Assert.Equal(new Vector2(-590, 100), s.GetPosition());
        // A wider screen shrinks the range: x in [-490, 490].
        s.SetWindow(0, 1000, 600, 0, 1000, 600);
        Assert.Equal(new Vector2(-490, 100), s.GetPosition());
    }

    [Fact]
    public void LeavingTheWindowEndsTheDragAndANewFingerDropsIt()
    {
        var s = Scroller();
        Touch(s, MapTouchPhase.Began, 400, 300);
        Touch(s, MapTouchPhase.Moved, 450, 300);
        Assert.True(s.IsMoving());
        Touch(s, MapTouchPhase.Moved, 900, 300);   // outside the 800 px window
        Assert.False(s.IsMoving());
        Touch(s, MapTouchPhase.Began, 400, 300);
        Touch(s, MapTouchPhase.Moved, 450, 300);
        s.HandleTouch(new MapTouch { FingerId = 2, Position = new Vector2(460, 300), Phase = MapTouchPhase.Moved });
        Assert.False(s.IsMoving());
    }
}
