using System.Collections.Generic;
using System.Linq;
using Godot;

namespace ZG;

/// <summary>
/// The Godot node that runs the Unity scene: it holds the root objects and every object in the
/// scene, the cameras, runs the scripts' callbacks each frame, feeds pointer events to ZG.Input,
/// applies timed destroys and loads levels.
/// </summary>
public partial class UnityRuntime : Node
{
    public static UnityRuntime? Instance { get; private set; }

    private readonly List<GameObject> _roots = new();
    private readonly List<GameObject> _sceneObjects = new();
    private readonly List<Camera> _cameras = new();
    private readonly List<(Object obj, float at)> _timedDestroys = new();
    private string? _pendingLevel;

    public IEnumerable<GameObject> Roots => _roots.ToArray();
    public IEnumerable<GameObject> SceneObjects => _sceneObjects.ToArray();
    public bool IsLoadingLevel => _pendingLevel != null;
    public string LoadedLevelName { get; private set; } = string.Empty;
    public Godot.Vector2 ViewportSize => GetViewport().GetVisibleRect().Size;

    public Camera? MainCamera =>
        _cameras.FirstOrDefault(c => c.enabled && c.gameObject.CompareTag("MainCamera") && c.gameObject.activeInHierarchy);

    /// <summary>Adds the runtime to the tree once; later calls find it there.</summary>
    public static void Ensure(SceneTree tree)
    {
        if (Instance != null && IsInstanceValid(Instance) && Instance.IsInsideTree() && Instance.GetTree() == tree) return;
        Instance = new UnityRuntime { Name = "UnityRuntime" };
        ZG.Input.Reset();
        tree.Root.AddChild(Instance);
    }

    public override void _ExitTree()
    {
        if (Instance == this) Instance = null;
    }

    internal void AddRoot(GameObject go)
    {
        if (!_roots.Contains(go)) _roots.Add(go);
        if (go.transform.node.GetParent() == null) AddChild(go.transform.node);
        if (!go.inScene) go.EnterScene();
    }

    internal void RemoveRoot(GameObject go) => _roots.Remove(go);

    internal void RegisterObject(GameObject go)
    {
        if (!_sceneObjects.Contains(go)) _sceneObjects.Add(go);
    }

    internal void UnregisterObject(GameObject go)
    {
        _sceneObjects.Remove(go);
        _roots.Remove(go);
    }

    internal void RegisterCamera(Camera cam)
    {
        if (_cameras.Contains(cam)) return;
        _cameras.Add(cam);
        cam.gd = new Camera3D();
        AddChild(cam.gd);
    }

    internal void UnregisterCamera(Camera cam)
    {
        _cameras.Remove(cam);
        cam.gd?.QueueFree();
        cam.gd = null;
    }

    internal void ScheduleDestroy(Object obj, float t) => _timedDestroys.Add((obj, Time.time + t));

    /// <summary>The level changes at the start of the next frame, as Unity loads it after the current one.</summary>
    public void LoadLevel(string name) => _pendingLevel = name;

    private void SwitchLevel(string name)
    {
        foreach (var root in _roots.ToArray())
            if (!root.dontDestroyOnLoad) Object.Destroy(root);
        LoadedLevelName = name;
        Time.timeSinceLevelLoad = 0f;
        // The Godot side of the level: its engine scene, when the file is there.
        GetTree().ChangeSceneToFile(SceneGeneralLogic.GetScenePathForName(name));
        foreach (var go in UnityResources.LoadSceneTemplates(name)) AddRoot(go);
    }

    /// <summary>
    /// Fingers become the touches of their index in ZG.Input and the mouse touch 0; a mouse event that
    /// the engine emulates from a finger is that finger's already.
    /// </summary>
    public override void _Input(InputEvent @event)
    {
        if (@event is InputEventMouse && @event.Device == InputEvent.DeviceIdEmulation) return;
        switch (@event)
        {
            case InputEventScreenTouch t when t.Pressed:
                ZG.Input.QueueDown(t.Index, t.Position);
                break;
            case InputEventScreenTouch t:
                ZG.Input.QueueUp(t.Index, t.Position);
                break;
            case InputEventScreenDrag d:
                ZG.Input.QueueMove(d.Index, d.Position);
                break;
            case InputEventMouseButton { ButtonIndex: MouseButton.Left } b when b.Pressed:
                ZG.Input.QueueDown(0, b.Position);
                break;
            case InputEventMouseButton { ButtonIndex: MouseButton.Left } b:
                ZG.Input.QueueUp(0, b.Position);
                break;
            case InputEventMouseMotion m when ZG.Input.IsDown(0):
                ZG.Input.QueueMove(0, m.Position);
                break;
        }
    }

    public override void _Process(double delta)
    {
        if (_pendingLevel != null)
        {
            SwitchLevel(_pendingLevel);
            _pendingLevel = null;
        }
        Time.deltaTime = (float)delta * Time.timeScale;
        Time.time += Time.deltaTime;
        Time.timeSinceLevelLoad += Time.deltaTime;
        Time.frameCount++;
        ZG.Input.BeginFrame(ViewportSize.Y);
        Network.Poll();

        var objects = _sceneObjects.ToArray();
        foreach (var go in objects)
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) mb.RunUpdate();
        foreach (var go in objects)
            foreach (var c in go.components.ToArray())
                if (c is Animation a) a.Advance(Time.deltaTime);
        foreach (var go in objects)
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb) mb.RunLateUpdate();

        foreach (var entry in _timedDestroys.ToArray())
        {
            if (entry.at > Time.time) continue;
            _timedDestroys.Remove(entry);
            Object.Destroy(entry.obj);
        }
        foreach (var go in _sceneObjects.ToArray())
            foreach (var c in go.components.ToArray())
                if (c is Renderer r) r.RenderUpdate();
    }
}
