// Stand-in for the engine: the node tree (Node, SceneTree, Viewport, Window) with the engine's
// callback order, the frame loop, deferred calls and the free queue. Not the engine's code.
using System;
using System.Collections.Generic;
using System.Linq;
using Godot.Collections;

namespace Godot;

public partial class Node : GodotObject
{
    public new class MethodName : GodotObject.MethodName
    {
    }

    public new class PropertyName : GodotObject.PropertyName
    {
    }

    public new class SignalName : GodotObject.SignalName
    {
        public static readonly StringName Ready = "ready";
        public static readonly StringName TreeEntered = "tree_entered";
        public static readonly StringName TreeExiting = "tree_exiting";
        public static readonly StringName TreeExited = "tree_exited";
    }

    public const long NotificationEnterTree = 10;
    public const long NotificationExitTree = 11;
    public const long NotificationReady = 13;
    public const long NotificationWMCloseRequest = 1006;

    public enum AutoTranslateModeEnum : long
    {
        Always = 1,
    }

    public enum InternalMode : long
    {
        Disabled = 0,
    }

    private static int _nextAutoName = 2;
    private readonly List<Node> _children = new();
    private StringName _name = new();
    private Node? _parent;
    private SceneTree? _tree;
    private bool _readied;
    private bool _queuedForDeletion;

    public StringName Name
    {
        get => _name;
        set
        {
            _name = value;
            _parent?.MakeNameUnique(this);
        }
    }

    public string SceneFilePath { get; set; } = string.Empty;

    public Node? Owner { get; set; }

    public AutoTranslateModeEnum AutoTranslateMode { get; set; }

    public virtual void _EnterTree()
    {
    }

    public virtual void _ExitTree()
    {
    }

    public virtual void _Ready()
    {
    }

    public virtual void _Process(double delta)
    {
    }

    public virtual void _PhysicsProcess(double delta)
    {
    }

    public virtual void _Input(InputEvent @event)
    {
    }

    public virtual void _UnhandledInput(InputEvent @event)
    {
    }

    /// <summary>The engine's own per-frame work for this node, before the scripts' _Process.</summary>
    internal virtual void EngineProcess(double delta)
    {
    }

    public SceneTree GetTree() => _tree ?? throw new InvalidOperationException("The node is not inside a SceneTree.");

    public bool IsInsideTree() => _tree is not null;

    public Node? GetParent() => _parent;

    public Viewport GetViewport()
    {
        for (Node? n = this; n is not null; n = n._parent)
            if (n is Viewport v) return v;
        throw new InvalidOperationException("The node is not inside a Viewport.");
    }

    public Array<Node> GetChildren(bool includeInternal = false) => new(_children);

    public void AddChild(Node node, bool forceReadableName = false, InternalMode @internal = InternalMode.Disabled)
    {
        if (node._parent is not null)
        {
            GD.PushError($"Can't add child '{node.Name}' to '{Name}', already has a parent '{node._parent.Name}'.");
            return;
        }
        node._parent = this;
        if (node._name.IsEmpty) node._name = $"@{node.GetType().Name}@{_nextAutoName++}";
        _children.Add(node);
        MakeNameUnique(node);
        if (_tree is not null) node.PropagateEnterTree(_tree);
        if (_tree is not null) node.PropagateReady();
    }

    public void RemoveChild(Node node)
    {
        // Removing a node that is not a child returns silently here; the engine prints an error.
        if (node._parent != this) return;
        if (_tree is not null) node.PropagateExitTree();
        _children.Remove(node);
        node._parent = null;
    }

    public void QueueFree()
    {
        if (_queuedForDeletion || _freed) return;
        _queuedForDeletion = true;
        SceneTree.QueueDelete(this);
    }

    internal override void OnFree()
    {
        _parent?.RemoveChild(this);
        foreach (var c in _children.ToArray()) c.Free();
    }

    public NodePath GetPath()
    {
        // A node outside any SceneTree still gets a path built from its own top ancestor here; the
        // engine prints an error and returns an empty path.
        var parts = new List<string>();
        for (Node? n = this; n is not null; n = n._parent) parts.Add(n.Name);
        parts.Reverse();
        return "/" + string.Join("/", parts);
    }

    public T? GetNodeOrNull<T>(NodePath path) where T : class => Resolve(path) as T;

    public Node GetNode(NodePath path)
    {
        var n = Resolve(path);
        if (n is null) GD.PushError($"Node not found: \"{path}\" (relative to \"{GetPath()}\").");
        return n!;
    }

    public Node? FindChild(string pattern, bool recursive = true, bool owned = true)
    {
        // The pattern is matched exactly and owned is ignored here; the engine accepts * and ?
        // wildcards and, with owned true, skips children that have no Owner.
        foreach (var c in _children)
        {
            if (c.Name == pattern) return c;
            if (recursive && c.FindChild(pattern, true, owned) is { } found) return found;
        }
        return null;
    }

    private Node? Resolve(string path)
    {
        if (string.IsNullOrEmpty(path)) return this;
        Node? current = this;
        if (path.StartsWith('/'))
        {
            if (_tree is null) return null;
            current = _tree.Root;
            path = path.TrimStart('/');
            var first = path.Split('/')[0];
            if (first != current.Name) return null;
            path = path.Length > first.Length ? path[(first.Length + 1)..] : string.Empty;
        }
        foreach (var part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
        {
            if (current is null) return null;
            if (part == ".") continue;
            if (part == "..") { current = current._parent; continue; }
            // %Name: a node marked unique in its scene; the stand-in has no scene owners, so it is
            // the first node of that name below the scene root.
            if (part.StartsWith('%')) { current = (current.Owner ?? current).FindChild(part[1..]); continue; }
            current = current._children.FirstOrDefault(c => c.Name == part);
        }
        return current;
    }

    private void MakeNameUnique(Node child)
    {
        string baseName = child._name;
        int n = 2;
        while (_children.Any(c => c != child && c._name == child._name))
            child._name = $"{baseName}{n++}";
    }

    internal void PropagateEnterTree(SceneTree tree)
    {
        _tree = tree;
        SceneTree.Guard(_EnterTree);
        SceneTree.Guard(() => _Notification((int)NotificationEnterTree));
        EmitSignal(SignalName.TreeEntered);
        foreach (var c in _children.ToArray()) c.PropagateEnterTree(tree);
    }

    internal void PropagateReady()
    {
        foreach (var c in _children.ToArray()) c.PropagateReady();
        if (_readied || _tree is null) return;
        _readied = true;
        SceneTree.Guard(() => _Notification((int)NotificationReady));
        SceneTree.Guard(_Ready);
        EmitSignal(SignalName.Ready);
    }

    internal void PropagateExitTree()
    {
        foreach (var c in Enumerable.Reverse(_children.ToArray())) c.PropagateExitTree();
        EmitSignal(SignalName.TreeExiting);
        SceneTree.Guard(_ExitTree);
        SceneTree.Guard(() => _Notification((int)NotificationExitTree));
        _tree = null;
        EmitSignal(SignalName.TreeExited);
    }

    /// <summary>Sends the notification to this node and every node below it.</summary>
    public void PropagateNotification(int what)
    {
        SceneTree.Guard(() => _Notification(what));
        foreach (var c in _children.ToArray()) c.PropagateNotification(what);
    }

    /// <summary>The subtree in processing order: parents before children, siblings in order.</summary>
    internal IEnumerable<Node> SelfAndDescendants()
    {
        yield return this;
        foreach (var c in _children.ToArray())
            foreach (var d in c.SelfAndDescendants())
                yield return d;
    }
}

public partial class MainLoop : GodotObject
{
}

public partial class SceneTree : MainLoop
{
    private static readonly List<Node> DeleteQueue = new();
    private static readonly List<InputEvent> InputQueue = new();

    internal static SceneTree? Current { get; private set; }

    public Window Root { get; }

    public Node? CurrentScene { get; set; }

    internal bool QuitRequested { get; private set; }
    internal int ExitCode { get; private set; }
    internal ulong FramesDrawn { get; private set; }

    internal SceneTree(Vector2I windowSize)
    {
        Current = this;
        Root = new Window { Name = "root", Size = windowSize };
        Root.PropagateEnterTree(this);
        Root.PropagateReady();
    }

    /// <summary>The current scene is replaced at the end of the frame; a file that does not load changes nothing.</summary>
    public Error ChangeSceneToFile(string path)
    {
        var scene = ResourceLoader.Load(path, "PackedScene") as PackedScene;
        if (scene is null) return Error.CantOpen;
        MessageQueue.Push(Root, () =>
        {
            CurrentScene?.Free();
            var node = scene.Instantiate();
            Root.AddChild(node);
            CurrentScene = node;
        });
        return Error.Ok;
    }

    public void Quit(int exitCode = 0)
    {
        QuitRequested = true;
        ExitCode = exitCode;
    }

    /// <summary>One frame: buffered input, process callbacks, deferred calls, then the free queue.</summary>
    internal void Iteration(double delta)
    {
        var events = InputQueue.ToArray();
        InputQueue.Clear();
        foreach (var e in events) Root.PushInput(e);
        // _PhysicsProcess runs once per Iteration with the frame's delta here; the engine runs it
        // at a fixed tick rate with a fixed step, zero or several times per frame.
        foreach (var n in Root.SelfAndDescendants().ToArray())
            if (n.IsInsideTree()) Guard(() => n._PhysicsProcess(delta));
        foreach (var n in Root.SelfAndDescendants().ToArray())
            if (n.IsInsideTree()) n.EngineProcess(delta);
        foreach (var n in Root.SelfAndDescendants().ToArray())
            if (n.IsInsideTree()) Guard(() => n._Process(delta));
        MessageQueue.Flush();
        FlushDeleteQueue();
        FramesDrawn++;
    }

    internal static void QueueDelete(Node node) => DeleteQueue.Add(node);

    internal static void QueueInput(InputEvent e) => InputQueue.Add(e);

    internal static void FlushDeleteQueue()
    {
        var nodes = DeleteQueue.ToArray();
        DeleteQueue.Clear();
        foreach (var n in nodes) n.Free();
    }

    /// <summary>An exception in a script callback is printed and the engine goes on, as the engine does.</summary>
    internal static void Guard(Action callback)
    {
        try
        {
            callback();
        }
        catch (Exception e)
        {
            GD.PushError($"{e.GetType().FullName}: {e.Message}\n{e.StackTrace}");
        }
    }
}

public partial class Viewport : Node
{
    private Vector2I _size;

    public event Action? SizeChanged;

    internal Vector2I Size
    {
        get => _size;
        set
        {
            if (_size == value) return;
            _size = value;
            SizeChanged?.Invoke();
        }
    }

    public Rect2 GetVisibleRect() => new(Vector2.Zero, new Vector2(_size.X, _size.Y));

    public ViewportTexture GetTexture() => new(this);

    /// <summary>Input reaches _Input in reverse tree order, then the control under the pointer, then _UnhandledInput.</summary>
    public void PushInput(InputEvent @event, bool inLocalCoords = false)
    {
        // No node can mark the event handled, so every node gets _Input and, unless a control
        // stops it, _UnhandledInput; the engine stops propagation once input is marked handled.
        // inLocalCoords is ignored.
        var nodes = SelfAndDescendants().Reverse().ToArray();
        foreach (var n in nodes)
            if (n.IsInsideTree()) SceneTree.Guard(() => n._Input(@event));
        if (GuiInput(@event)) return;
        foreach (var n in nodes)
            if (n.IsInsideTree()) SceneTree.Guard(() => n._UnhandledInput(@event));
    }
}

public partial class Window : Viewport
{
    public new Vector2I Size
    {
        get => base.Size;
        set => base.Size = value;
    }
}
