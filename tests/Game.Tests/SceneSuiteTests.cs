using System;
using Xunit;
using ZG;
using GameObject = ZG.GameObject;
using Object = ZG.Object;
using Renderer = ZG.Renderer;
using Transform = ZG.Transform;
using Vector3 = ZG.Vector3;

namespace Game.Tests;

[Collection("engine")]
public class SceneSuiteTests
{
    private static BasicCamera Camera() => new((GameObject)Object.Instantiate(Resources.Load("Common/BasicCamera")));

    private static void Move(BasicCamera camera, SceneManager scene, float x, float y)
    {
        camera.SetPosition(camera.GetPosition() + new Vector3(x, y, 0));
        scene.Core();
    }

    [Fact]
    public void ASuiteSetsTheSkyAndItsLayersAndGroundFollowTheCamera()
    {
        Engine.BootUnity();
        var camera = Camera();
        var scene = new SceneManager(SceneData.SCENE_SUITE_6, camera);
        Transform view = GameObject.Find("Scene6_Step_01(Clone)").transform;
        Transform front1 = view.Find("Front1"), back6 = view.Find("Back6"), platform1 = view.Find("Platform1");
        Assert.Equal(Scene_06_Data.SKY_COLOR, camera.GetCamera().backgroundColor);
        Assert.Equal("lanraRa/Both Side Vertex Lit No Effect", ((Renderer)view.Find("FrontSkin").GetComponent(typeof(Renderer))).material.shader.name);
        Assert.Equal(new Vector3(550, 60, 0), front1.localPosition);
        Assert.Equal(new Vector3(463 * 0.5f, 0, 882.7f * 0.5f), platform1.localPosition);

        // A short move: Back6 follows the camera by (0.4, 0.3); Front1 stays with the ground.
        Move(camera, scene, 200, 100);
        Assert.Equal((-20f, 665f, 800f), (MathF.Round(back6.localPosition.x, 3), MathF.Round(back6.localPosition.y, 3), back6.localPosition.z));
        Assert.Equal(550f, front1.localPosition.x);

        // Further on, Front1 has left the view and comes back one interval on, and Platform1 has
        // gone from the start of the row (tile 0) to its end (tile 4).
        Move(camera, scene, 1000, 0);
        Assert.Equal(550f + 1622f, front1.localPosition.x);
        Assert.Equal(4.5f * 463f, platform1.localPosition.x);
        scene.Destroy();
        Assert.Null(GameObject.Find("Scene6_Step_01(Clone)"));
    }

    [Fact]
    public void AnItemLeftBehindComesBackAheadOfTheView()
    {
        Engine.BootUnity();
        var camera = Camera();
        var scene = new SceneManager(SceneData.SCENE_SUITE_8, camera);
        Transform item = GameObject.Find("Scene8_Step_01(Clone)").transform.Find("Item1");
        Assert.InRange(item.localPosition.x, 0f, 1400f);
        Assert.InRange(item.localPosition.z, 200f, 600f);

        // The view is now 3000..3960: the item comes back past its right edge and the border (75),
        // within the random interval (1400).
        Move(camera, scene, 3000, 0);
        Assert.InRange(item.localPosition.x, 4035f, 5435f);
    }

    [Fact]
    public void AnUnknownSuiteThrows()
    {
        Engine.BootUnity();
        Assert.Throws<Exception>(() => new SceneManager(5, Camera()));
    }
}
