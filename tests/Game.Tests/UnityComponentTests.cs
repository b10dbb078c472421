/*
 * Exercises the Unity-style ZG layer hosted on Godot: pointer events become touches, the camera
 * projects points between world and screen, TextMesh is shown by a Label3D, and a filter's mesh is
 * copied before it changes. It also checks the UnityScript helpers parseInt, parseFloat, mt19937
 * and RuntimeServices. The using aliases make short names refer to ZG types, so Godot types are
 * written in full.
 */
using System.Linq;
using Godot;
using Xunit;
using ZG;
using Camera = ZG.Camera;
using Color = ZG.Color;
using GameObject = ZG.GameObject;
using Input = ZG.Input;
using Object = ZG.Object;
using Vector2 = ZG.Vector2;
using Vector3 = ZG.Vector3;

namespace Game.Tests;

[Collection("engine")]
public class UnityComponentTests
{
    /// <summary>
    /// Loads the HaltEffect prefab from Resources and returns a new instance of it.
    /// </summary>
    private static GameObject HaltEffect() => (GameObject)Object.Instantiate(Resources.Load("Effect/Particle/HaltEffect"));

    /// <summary>
    /// Positions are Godot screen coordinates, with y counting down from the top.
    /// </summary>
    private static void Click(bool pressed, float x, float y) =>
        Godot.Input.ParseInputEvent(new InputEventMouseButton { ButtonIndex = MouseButton.Left, Pressed = pressed, Position = new Godot.Vector2(x, y) });

    [Fact]
    public void PointerEventsBecomeTouchesInUnityScreenSpace()
    {
        var host = Engine.BootUnity();
        Click(true, 100, 100);
        host.Frame();
        Assert.Equal(1, Input.touchCount);
        Assert.Equal(TouchPhase.Began, Input.GetTouch(0).phase);
        // Unity screen y counts up from the bottom: on the 640-high screen, Godot y 100 becomes
        // 640 - 100 = 540.
        Assert.Equal(new Vector2(100, 540), Input.GetTouch(0).position);
        Godot.Input.ParseInputEvent(new InputEventMouseMotion { Position = new Godot.Vector2(110, 100) });
        host.Frame();
        // x moves from 100 to 110, giving a Moved phase with delta 10; the next frame with no
        // motion reports Stationary.
        Assert.Equal((TouchPhase.Moved, 10f), (Input.GetTouch(0).phase, Input.GetTouch(0).deltaPosition.x));
        host.Frame();
        Assert.Equal(TouchPhase.Stationary, Input.GetTouch(0).phase);
        Click(false, 110, 100);
        host.Frame();
        Assert.Equal(TouchPhase.Ended, Input.GetTouch(0).phase);
        // An ended touch is kept for one frame and removed on the next.
        host.Frame();
        Assert.Equal(0, Input.touchCount);

        // A virtual touch uses the given finger id and position without any pointer event, and
        // passing null ends it.
        Input.SetVirtualTouch(7, new Vector2(5, 6));
        host.Frame();
        Assert.Equal((7, TouchPhase.Began, new Vector2(5, 6)), (Input.GetTouch(0).fingerId, Input.GetTouch(0).phase, Input.GetTouch(0).position));
        Input.SetVirtualTouch(7, null);
        host.Frame();
        Assert.Equal(TouchPhase.Ended, Input.GetTouch(0).phase);
    }

    [Fact]
    public void CameraPointsRoundTripBetweenWorldAndScreen()
    {
        var host = Engine.BootUnity();
        Application.LoadLevel("GameLevelScene");
        host.Frame();
        var cam = Camera.main;
        // The world origin lands at the centre of the 960x640 screen at depth 10.
        Assert.True(new Vector3(480, 320, 10) == cam.WorldToScreenPoint(Vector3.zero));
        // Screen x 576 is 96 pixels right of centre and maps to world x 1.5, which means 64 pixels
        // per unit at that depth.
        Assert.True(new Vector3(1.5f, 0, 0) == cam.ScreenToWorldPoint(new Vector3(576, 320, 10)));
        cam.orthographic = false;
        Assert.Equal(-1f, cam.projectionMatrix.m32);   // never assigned: a perspective matrix from the fov
        var p = new Vector3(2, -1, 5);
        var s = cam.WorldToScreenPoint(p);
        // The origin has depth 10, so a point at z 5 has depth 15.
        Assert.Equal(15f, s.z, 3);
        Assert.True(p == cam.ScreenToWorldPoint(s));
    }

    [Fact]
    public void TextMeshesShowTheirTextAndAMeshIsCopiedBeforeItChanges()
    {
        Engine.BootUnity();
        var go = new GameObject("Label");
        var text = go.AddComponent<TextMesh>();
        text.text = "Hello";
        text.color = new Color(1, 0, 0, 1);
        // Setting text and colour on the TextMesh updates a Label3D child of the object's node;
        // red shows in Modulate.
        var label = go.transform.node.GetChildren().OfType<Label3D>().Single();
        Assert.Equal(("Hello", 1f, 0f), (label.Text, label.Modulate.R, label.Modulate.G));

        var effect = HaltEffect();
        var filter = (MeshFilter)effect.transform.Find("P001/Ring").GetComponent(typeof(MeshFilter));
        var shared = filter.sharedMesh;
        // The array read from mesh.vertices is a copy: editing it changes nothing until it is
        // assigned back.
        var verts = filter.mesh.vertices;
        verts[0] = new Vector3(9, 9, 9);
        Assert.NotEqual(verts[0], filter.mesh.vertices[0]);
        filter.mesh.vertices = verts;
        Assert.Equal(verts[0], filter.mesh.vertices[0]);
        // The write went to the filter's own mesh, so sharedMesh keeps the prefab's vertices.
        Assert.NotEqual(verts[0], shared.vertices[0]);
    }

    [Fact]
    public void UnityScriptHelpersParseAndCompareAsUnityDoes()
    {
        // parseInt skips leading spaces and stops at the first non-digit; text that does not start
        // with a number gives 0.
        Assert.Equal(-12, UnityBuiltins.parseInt(" -12px"));
        Assert.Equal(0, UnityBuiltins.parseInt("x1"));
        Assert.Equal(2.5f, UnityBuiltins.parseFloat(" 2.5 "));
        Assert.Equal(0f, UnityBuiltins.parseFloat("abc"));
        mt19937.sgenrand(4357);
        var first = Enumerable.Range(0, 700).Select(_ => mt19937.genrand()).ToArray();   // past one twist of the 624 states
        mt19937.sgenrand(4357);
        Assert.Equal(first, Enumerable.Range(0, 700).Select(_ => mt19937.genrand()));
        // Every value lies in [0, 1), and over 690 of the 700 are distinct.
        Assert.All(first, v => Assert.InRange(v, 0.0, 0.9999999999));
        Assert.True(first.Distinct().Count() > 690);
        // The object is never added to the scene; once destroyed, EqualityOperator treats it as
        // null, while a live plain object is not.
        var go = new GameObject("Gone", addToScene: false);
        Object.Destroy(go);
        Assert.True(RuntimeServices.EqualityOperator(go, null));
        Assert.True(RuntimeServices.EqualityOperator(3, 3));
        Assert.False(RuntimeServices.EqualityOperator(new object(), null));
    }
}
