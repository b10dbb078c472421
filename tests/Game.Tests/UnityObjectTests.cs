/*
 * Counter counts the Unity messages it receives, and the tests use it to check how scripts are
 * called each frame, copied and destroyed. The tests also cover loading prefabs from Resources,
 * finding objects by name, path and tag, the rule that destroyed objects equal null, delayed
 * destroys, and objects that survive LoadLevel. Each test starts with BootUnity so objects left by
 * earlier tests do not affect it.
 */
using Xunit;
using ZG;

namespace Game.Tests;

/// <summary>A script that counts the Unity messages it gets and points at a child.</summary>
public class Counter : MonoBehaviour
{
    /// <summary>
    /// These counts are raised only by the private message methods below, which the engine calls by
    /// name.
    /// </summary>
    public int awake, start, update, late, destroyed;
    public Transform target;
    public string message;

    private void Awake() => awake++;
    private void Start() => start++;
    private void Update() => update++;
    private void LateUpdate() => late++;
    private void OnDestroy() => destroyed++;
    /// <summary>
    /// SendMessage passes its argument as an object, which is cast to string here.
    /// </summary>
    private void Hit(object what) => message = (string)what;
    /// <summary>
    /// Destroying its own object during SendMessage lets the test see OnDestroy and the null
    /// comparison with no frame run.
    /// </summary>
    private void Die() => Destroy(gameObject);
}

[Collection("engine")]
public class UnityObjectTests
{
    [Fact]
    public void APrefabLoadsAndInstantiatesWithItsHierarchyAndIsFoundByNamePathAndTag()
    {
        Engine.BootUnity();
        var prefab = Resources.Load("Effect/Particle/HaltEffect") as GameObject;
        Assert.NotNull(prefab);
        Assert.IsType<TextAsset>(Resources.Load("Data/LocalizationGeneralLogicData", typeof(Object)));
        // Loading only returns a template, so nothing named HaltEffect is in the scene yet.
        Assert.Null(GameObject.Find("HaltEffect"));   // the template is not in the scene
        var go = (GameObject)Object.Instantiate(prefab);
        go.tag = "Effect";
        // Instantiate adds "(Clone)" to the name.
        Assert.Equal("HaltEffect(Clone)", go.name);
        Assert.Same(go, GameObject.Find("HaltEffect(Clone)"));
        // A path that starts with "/" is looked up from the scene root.
        Assert.Same(go.transform.Find("P002/Ice").gameObject, GameObject.Find("/HaltEffect(Clone)/P002/Ice"));
        Assert.Same(go, GameObject.FindWithTag("Effect"));
        Assert.NotNull(go.transform.Find("P001").GetComponentInChildren(typeof(MeshRenderer)));
        Assert.NotNull(go.animation);
        // Find skips objects under an inactive parent and finds them again once the parent is
        // active.
        go.transform.Find("P001").gameObject.SetActive(false);
        Assert.Null(GameObject.Find("Ring"));
        go.transform.Find("P001").gameObject.SetActive(true);
        Assert.NotNull(GameObject.Find("Ring"));
    }

    [Fact]
    public void ScriptsGetTheirMessagesEveryFrameAsTimeAdvances()
    {
        var host = Engine.BootUnity();
        var go = new GameObject("Scripted");
        var c = go.AddComponent<Counter>();
        // Awake runs inside AddComponent; Start runs once before the first Update, and three
        // frames give three Update and LateUpdate calls.
        Assert.Equal(1, c.awake);
        int frame0 = Time.frameCount;
        float time0 = Time.time;
        host.Frames(3);
        Assert.Equal((1, 3, 3), (c.start, c.update, c.late));
        Assert.Equal(frame0 + 3, Time.frameCount);
        // Each frame advances time by a fixed 1/60 s, so three frames add 0.05 s.
        Assert.Equal(time0 + 3 / 60f, Time.time, 4);
        Assert.Equal(1 / 60f, Time.deltaTime, 5);
        // While the object is inactive, Update stops (the count stays 3), yet SendMessage still
        // reaches the script below.
        go.SetActive(false);
        host.Frames(2);
        Assert.Equal(3, c.update);
        go.SendMessage("Hit", "ouch");
        Assert.Equal("ouch", c.message);
        go.SendMessage("Die");
        Assert.Equal(1, c.destroyed);
        Assert.True(go == null);
    }

    [Fact]
    public void AClonedScriptPointsAtTheClonesOwnChild()
    {
        Engine.BootUnity();
        var root = new GameObject("Root");
        var child = new GameObject("Child");
        child.transform.SetParentRaw(root.transform);
        var c = root.AddComponent<Counter>();
        c.target = child.transform;
        var copy = Object.Instantiate(root);
        var cc = copy.GetComponent<Counter>();
        Assert.NotSame(c, cc);
        // A reference to a child inside the copied hierarchy is pointed at the copy's own child,
        // while the original script keeps the original child.
        Assert.Same(copy.transform.Find("Child"), cc.target);
        Assert.Same(child.transform, c.target);
    }

    [Fact]
    public void DestroyedObjectsCompareEqualToNullAndToEachOther()
    {
        Engine.BootUnity();
        var a = new GameObject("A");
        var b = new GameObject("B");
        Assert.False(a == b);
        Assert.True(a != null);
        Object.Destroy(a);
        Assert.True(a == null);
        Assert.True(a.Equals(null));
        // A destroyed object also converts to false.
        Assert.False((bool)a);
        Object.Destroy(b);
        // Two destroyed objects compare equal to each other.
        Assert.True(a == b);
        Assert.Null(GameObject.Find("A"));
    }

    [Fact]
    public void ADelayedDestroyWaitsAndDontDestroyOnLoadSurvivesALevelLoad()
    {
        var host = Engine.BootUnity();
        var later = new GameObject("Later");
        var kept = new GameObject("Kept");
        var child = new GameObject("KeptChild");
        child.transform.SetParentRaw(kept.transform);
        // DontDestroyOnLoad on the child also keeps its parent "Kept" through the level load,
        // while "Gone" is removed.
        Object.DontDestroyOnLoad(child);
        var gone = new GameObject("Gone");
        // 0.1 s at 1/60 s per frame is six frames, so the object is still there after 3 frames and
        // gone after 7.
        Object.Destroy(later, 0.1f);
        host.Frames(3);
        Assert.True(later != null);
        host.Frames(4);
        Assert.True(later == null);

        Application.LoadLevel("GameLevelScene");
        // The load is pending until the next frame runs, which replaces the scene.
        Assert.True(Application.isLoadingLevel);
        host.Frame();
        Assert.False(Application.isLoadingLevel);
        Assert.Equal("GameLevelScene", Application.loadedLevelName);
        Assert.True(gone == null);
        Assert.True(kept != null && child != null);
        Assert.NotNull(GameObject.Find("Main Camera"));
        Assert.Same(GameObject.Find("Main Camera").camera, Camera.main);
    }
}
