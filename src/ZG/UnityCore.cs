/*
 * Provides the base object model: every engine object gets a numeric identity and a destroyed flag
 * that makes it compare equal to null, and a GameObject owns a Godot-backed Transform plus a list
 * of components. Components are attached through AttachComponent and receive their lifecycle hooks
 * (OnAttached, OnEnterScene, OnBecameActive, OnLayerChanged, OnDestroyed) from the GameObject.
 * Cloning runs in three steps: CloneTree copies the hierarchy while filling maps from originals to
 * copies, RemapAfterClone then fixes cross-references using those maps, and the copy is handed to
 * the runtime as a new root. Destruction cascades through children first, then components, and
 * finally frees the Godot node.
 */
using System;
using System.Collections.Generic;
using Godot;

namespace ZG;

/// <summary>Base of all engine objects.</summary>
public class Object
{
    /// <summary>
    /// Shared counter: each construction takes the next value, starting at 1, and that value also
    /// serves as the hash code.
    /// </summary>
    private static int _nextId = 1;
    private readonly int _id = _nextId++;
    /// <summary>
    /// Set by DestroyNow. Once set, the object compares equal to null and converts to false, even
    /// though the reference still exists.
    /// </summary>
    internal bool _destroyed;

    public virtual string name { get; set; } = string.Empty;
    public int GetInstanceID() => _id;

    public static bool operator ==(Object? a, Object? b)
    {
        // A null reference and a destroyed object both count as "dead". For example, a destroyed
        // object compared with null gives true, but a destroyed object compared with a live one
        // gives false.
        bool da = a is null || a._destroyed, db = b is null || b._destroyed;
        if (da || db) return da && db;   // null/destroyed == null/destroyed; or destroyed == null
        return ReferenceEquals(a, b);
    }
    public static bool operator !=(Object? a, Object? b) => !(a == b);
    public static implicit operator bool(Object? o) => o is not null && !o._destroyed;
    public override bool Equals(object? obj)
    {
        // A non-Object argument is equal only if it is null and this object is destroyed, which
        // keeps Equals consistent with the == operator.
        if (obj is not Object o) return obj is null && _destroyed;
        return this == o;
    }
    public override int GetHashCode() => _id;
    public override string ToString() => name;

    public static Object Instantiate(Object original)
    {
        // A Component is copied by cloning its whole GameObject and returning the first component
        // in the copy whose type matches the original's runtime type. Assets not listed here are
        // returned as the same shared instance.
        return original switch
        {
            GameObject go => go.CloneIntoScene(null, null),
            Component c => c.gameObject.CloneIntoScene(null, null).GetComponent(c.GetType())!,
            Mesh m => m.Clone(),
            Material m => new Material(m),
            Texture2D t => t.Clone(),
            null => throw new ArgumentNullException(nameof(original)),
            _ => original,   // other assets: shared
        };
    }
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        if (original is GameObject go) return go.CloneIntoScene(position, rotation);
        return Instantiate(original);   // rotations of non-GameObjects ignored
    }
    public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

    public static void Destroy(Object? obj) => Destroy(obj, 0f);
    /// <summary>
    /// A positive delay is handed to the runtime's scheduler; if no runtime instance exists, a
    /// delayed destroy does nothing. A zero or negative delay destroys at once.
    /// </summary>
    public static void Destroy(Object? obj, float t)
    {
        if (obj is null || obj._destroyed) return;
        if (t > 0) { UnityRuntime.Instance?.ScheduleDestroy(obj, t); return; }
        obj.DestroyNow();
    }
    /// <summary>
    /// Follows the same path as Destroy with a zero delay.
    /// </summary>
    public static void DestroyImmediate(Object? obj) => Destroy(obj, 0f);

    public static void DontDestroyOnLoad(Object obj)
    {
        var go = obj as GameObject ?? (obj as Component)?.gameObject;
        // The flag is set on the hierarchy root, so the whole tree is covered. An argument that is
        // neither a GameObject nor a Component is ignored.
        if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
    }

    public static Object[] FindObjectsOfType(System.Type t)
    {
        var list = new List<Object>();
        if (UnityRuntime.Instance is null) return list.ToArray();
        // Scans every registered scene object, inactive ones included, which differs from
        // GameObject.Find.
        foreach (var go in UnityRuntime.Instance.SceneObjects)
            foreach (var c in go.components)
                if (t.IsInstanceOfType(c)) list.Add(c);
        return list.ToArray();
    }

    public static Object? FindObjectOfType(System.Type t)
    {
        var all = FindObjectsOfType(t);
        // Returns the first match in scene registration order, or null if there is none.
        return all.Length > 0 ? all[0] : null;
    }

    /// <summary>Immediate destruction.</summary>
    internal virtual void DestroyNow() { _destroyed = true; }
}

/// <summary>
/// A scene object backed by a Godot node. Script components attach to this GameObject.
/// </summary>
public class GameObject : Object
{
    /// <summary>
    /// The Transform is added in the constructor, so it is always the first entry.
    /// </summary>
    internal readonly List<Component> components = [];
    private bool _activeSelf = true;
    private int _layer;
    private string _name = string.Empty;
    internal bool dontDestroyOnLoad;
    /// <summary>
    /// Set by EnterScene. For a root object it decides activeInHierarchy.
    /// </summary>
    internal bool inScene;

    public Transform transform { get; }
    internal Node3D Node => transform.node;

    public GameObject() : this("New Game Object") { }
    public GameObject(string name) : this(name, true) { }

    /// <summary>
    /// CloneTree passes addToScene false so that a copy is not registered before its whole tree has
    /// been built.
    /// </summary>
    internal GameObject(string name, bool addToScene)
    {
        // The transform must exist before the name is assigned, because the name setter renames
        // its node.
        transform = new Transform(this);
        components.Add(transform);
        this.name = name;
        if (addToScene && UnityRuntime.Instance is not null) UnityRuntime.Instance.AddRoot(this);
    }

    public string tag { get; set; } = "Untagged";

    public override string name
    {
        get => _name;
        set
        {
            _name = value ?? string.Empty;
            // Godot node names disallow '/','.','%','@',':','"' (hierarchy path separators);
            // use a safe derived node name - GameObject.Find matches go.name instead.
            if (transform?.node is { } n) n.Name = SafeNodeName(_name);
        }
    }

    /// <summary>
    /// Replaces each disallowed character with an underscore. For example, "a.b/c" becomes "a_b_c",
    /// and an empty name becomes "_".
    /// </summary>
    internal static string SafeNodeName(string n)
    {
        if (string.IsNullOrEmpty(n)) return "_";
        var ch = n.ToCharArray();
        for (var i = 0; i < ch.Length; i++)
            if (ch[i] is '/' or '.' or '%' or '@' or ':' or '"') ch[i] = '_';
        return new string(ch);
    }

    public int layer
    {
        get => _layer;
        // Every component is told through OnLayerChanged; LayerRaw sets the field without telling
        // anyone.
        set { _layer = value; foreach (var c in components) c.OnLayerChanged(); }
    }
    // Raw setters (no notification).
    internal void SetActiveRaw(bool v) { _activeSelf = v; transform.node.Visible = v; }
    internal int LayerRaw { set => _layer = value; }

    public bool activeSelf => _activeSelf;
    public bool active { get => _activeSelf; set => SetActive(value); }
    public bool activeInHierarchy
    {
        get
        {
            // True only if every ancestor is active and the top root has entered the scene. For
            // example, an active child of an inactive parent gives false, and so does an active
            // root that was never entered into the scene.
            if (_destroyed || !_activeSelf) return false;
            var p = transform.parent;
            return p == null ? inScene : p.gameObject.activeInHierarchy;
        }
    }

    public void SetActive(bool value)
    {
        // Deactivating only clears the flag and hides the node; no hook runs. Activating notifies
        // components only if the whole parent chain is active too.
        if (_activeSelf == value) return;
        _activeSelf = value;
        transform.node.Visible = value;
        if (value && activeInHierarchy) NotifyEnable(this);
    }
    public void SetActiveRecursively(bool value)
    {
        SetActive(value);
        foreach (var t in transform.children.ToArray()) t.gameObject.SetActiveRecursively(value);
    }

    private static void NotifyEnable(GameObject go)
    {
        // Walks into children whose own flag is set and skips inactive subtrees, since those stay
        // inactive.
        foreach (var c in go.components) c.OnBecameActive();
        foreach (var t in go.transform.children)
            if (t.gameObject._activeSelf) NotifyEnable(t.gameObject);
    }

    public bool CompareTag(string t) => tag == t;

    public Component? GetComponent(System.Type type)
    {
        // Returns the first match in list order. Because the Transform comes first, asking for
        // Component returns the Transform.
        foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
        return null;
    }
    public T? GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;
    public Component? GetComponent(string typeName)
    {
        // Compares the simple type name at every level of the base-type chain, so "Behaviour"
        // matches a NetworkView.
        foreach (var c in components)
            for (var t = c.GetType(); t is not null; t = t.BaseType)
                if (t.Name == typeName) return c;
        return null;
    }

    public Component? GetComponentInChildren(System.Type type)
    {
        // The object's own components count only when it is active in the hierarchy or not in a
        // scene at all, so out-of-scene objects are searched whatever their active flags. Each
        // child applies the same test as the search recurses.
        if (activeInHierarchy || !inScene)
        {
            var own = GetComponent(type);
            if (own != null) return own;
        }
        foreach (var t in transform.children)
        {
            var c = t.gameObject.GetComponentInChildren(type);
            if (c != null) return c;
        }
        return null;
    }
    public T? GetComponentInChildren<T>() where T : class => GetComponentInChildren(typeof(T)) as T;
    public Component[] GetComponentsInChildren(System.Type type)
    {
        var list = new List<Component>();
        // Unlike GetComponentInChildren, this ignores the active state. It collects depth-first,
        // taking each object's own components before its children's.
        CollectInChildren(type, list);
        return list.ToArray();
    }
    public Component[] GetComponents(System.Type type)
    {
        var list = new List<Component>();
        foreach (var c in components) if (type.IsInstanceOfType(c)) list.Add(c);
        return list.ToArray();
    }
    private void CollectInChildren(System.Type type, List<Component> list)
    {
        foreach (var c in components) if (type.IsInstanceOfType(c)) list.Add(c);
        foreach (var t in transform.children) t.gameObject.CollectInChildren(type, list);
    }

    public Component AddComponent(System.Type type)
    {
        // Passing true allows a non-public parameterless constructor to be used. An unknown type
        // name gives a null type, and the creation call then throws.
        var c = (Component)System.Activator.CreateInstance(type, true)!;
        AttachComponent(c);
        // If the object is not yet in the scene, EnterScene calls OnEnterScene later instead.
        if (inScene && activeInHierarchy) c.OnEnterScene();
        return c;
    }
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(string typeName) => AddComponent(UnityResources.FindType(typeName)!);

    internal void AttachComponent(Component c)
    {
        // The owner is set before OnAttached, so the hook can already reach sibling components.
        c.gameObject = this;
        components.Add(c);
        c.OnAttached();
    }

    // Shortcut accessors.
    public Animation? animation => GetComponent(typeof(Animation)) as Animation;
    public Renderer? renderer => GetComponent(typeof(Renderer)) as Renderer;
    public ParticleEmitter? particleEmitter => GetComponent(typeof(ParticleEmitter)) as ParticleEmitter;
    public ParticleAnimator? particleAnimator => GetComponent(typeof(ParticleAnimator)) as ParticleAnimator;
    public AudioSource? audio => GetComponent(typeof(AudioSource)) as AudioSource;
    public Camera? camera => GetComponent(typeof(Camera)) as Camera;
    public NetworkView? networkView => GetComponent(typeof(NetworkView)) as NetworkView;

    /// <summary>Reflection dispatch to all script components with this method name.</summary>
    public void SendMessage(string method, object? arg = null)
    {
        // A copy, so a handler may destroy or add components.
        foreach (var c in components.ToArray())
        {
            // Looks up public and non-public instance methods by name. A method with no parameters
            // is called without arguments; any other method receives a single-element array
            // holding arg.
            var m = c.GetType().GetMethod(method,
                System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (m is not null)
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
        }
    }

    public static GameObject? Find(string name)
    {
        if (UnityRuntime.Instance is null || string.IsNullOrEmpty(name)) return null;
        // Unity path syntax: "/Root/Child"
        if (name.Contains('/'))
        {
            // For example, "/Root/Child/Leaf" gives rel "Root/Child/Leaf", rootName "Root" and sub
            // "Child/Leaf". The path "/Root" gives an empty sub and returns the root itself. Roots
            // with the same name are tried in order.
            var rel = name.TrimStart('/');
            var rootName = rel.Split('/')[0];
            foreach (var r in UnityRuntime.Instance.Roots)
            {
                if (r.name != rootName || !r.activeInHierarchy) continue;
                var sub = rel.Length > rootName.Length ? rel.Substring(rootName.Length + 1) : string.Empty;
                var t = sub.Length == 0 ? r.transform : r.transform.Find(sub);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
        // A name without a slash checks all registered scene objects and returns the first active
        // one with that exact name.
        foreach (var go in UnityRuntime.Instance.SceneObjects)
            if (go.name == name && go.activeInHierarchy) return go;
        return null;
    }

    public static GameObject? FindWithTag(string tag)
    {
        if (UnityRuntime.Instance is null) return null;
        // Returns the first active object with the tag, in scene registration order.
        foreach (var go in UnityRuntime.Instance.SceneObjects)
            if (go.tag == tag && go.activeInHierarchy) return go;
        return null;
    }
    public static GameObject? FindGameObjectWithTag(string tag) => FindWithTag(tag);
    public static GameObject[] FindGameObjectsWithTag(string tag)
    {
        var list = new List<GameObject>();
        if (UnityRuntime.Instance is null) return list.ToArray();
        foreach (var go in UnityRuntime.Instance.SceneObjects)
            if (go.tag == tag && go.activeInHierarchy) list.Add(go);
        return list.ToArray();
    }

    // ---- cloning ----
    internal GameObject CloneIntoScene(Vector3? position, Quaternion? rotation)
    {
        // Map each original object and component to its copy; RemapAfterClone uses these maps
        // afterwards.
        var goMap = new Dictionary<GameObject, GameObject>();
        var compMap = new Dictionary<Component, Component>();
        var copy = CloneTree(goMap, compMap);
        // Only the top copy gets the "(Clone)" suffix; its descendants keep their names.
        copy.name = name + "(Clone)";
        // remap cross-references now that the whole tree is copied
        foreach (var kv in compMap)
            kv.Value.RemapAfterClone(kv.Key, goMap, compMap);
        if (position is not null) copy.transform.position = position.Value;
        if (rotation is not null) copy.transform.rotation = rotation.Value;
        // Handed to the runtime only after names, references and pose have been set.
        UnityRuntime.Instance?.AddRoot(copy);
        return copy;
    }

    private GameObject CloneTree(Dictionary<GameObject, GameObject> goMap, Dictionary<Component, Component> compMap)
    {
        // The initializer writes the private fields directly, so no layer or activation
        // notifications fire during the copy.
        var copy = new GameObject(name, addToScene: false) { tag = tag, _layer = _layer, _activeSelf = _activeSelf };
        copy.transform.node.Visible = _activeSelf;
        goMap[this] = copy;
        copy.transform.CopyLocalFrom(transform);
        compMap[transform] = copy.transform;
        // Components whose CloneComponent returns null, which is the default, are dropped and have
        // no entry in compMap.
        foreach (var c in components.ToArray())
        {
            if (c is Transform) continue;
            var cc = c.CloneComponent();
            if (cc == null) continue;
            copy.AttachComponent(cc);
            compMap[c] = cc;
        }
        foreach (var t in transform.children)
            t.gameObject.CloneTree(goMap, compMap).transform.SetParentRaw(copy.transform);
        // Layer hooks run only after every component and child has been attached.
        foreach (var c in copy.components) c.OnLayerChanged();
        return copy;
    }

    internal void EnterScene()
    {
        // Set before the hooks run, so a root that is active reports activeInHierarchy as true
        // inside OnEnterScene.
        inScene = true;
        UnityRuntime.Instance?.RegisterObject(this);
        // The snapshots let a hook add components or children while this loop runs.
        foreach (var c in components.ToArray()) c.OnEnterScene();
        foreach (var t in transform.children.ToArray()) t.gameObject.EnterScene();
    }

    internal override void DestroyNow()
    {
        // Makes repeated destruction a no-op.
        if (_destroyed) return;
        // The order is children first, then this object's components, then its own flag and
        // unregistration.
        foreach (var t in transform.children.ToArray()) t.gameObject.DestroyNow();
        foreach (var c in components.ToArray()) c.DestroyNow();
        base.DestroyNow();
        UnityRuntime.Instance?.UnregisterObject(this);
        // detach + free the Godot node
        var parent = transform.parent;
        // The transform is removed from its parent's child list. The validity check skips a Godot
        // node that has already been freed.
        if (parent != null) parent.children.Remove(transform);
        if (GodotObject.IsInstanceValid(transform.node))
        {
            transform.node.GetParent()?.RemoveChild(transform.node);
            transform.node.QueueFree();
        }
    }
}

/// <summary>Attached script/behaviour base.</summary>
public class Component : Object
{
    /// <summary>
    /// Assigned by AttachComponent and null before that, which is why name guards against null.
    /// </summary>
    public GameObject gameObject { get; internal set; } = null!;
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject?.name ?? string.Empty; set { if (gameObject != null) gameObject.name = value; } }
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }

    public Component? GetComponent(System.Type type) => gameObject.GetComponent(type);
    public T? GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    public Component? GetComponent(string typeName) => gameObject.GetComponent(typeName);
    public Component? GetComponentInChildren(System.Type type) => gameObject.GetComponentInChildren(type);
    public Component[] GetComponentsInChildren(System.Type type) => gameObject.GetComponentsInChildren(type);

    public Renderer? renderer => gameObject.renderer;
    public Animation? animation => gameObject.animation;
    public ParticleEmitter? particleEmitter => gameObject.particleEmitter;
    public AudioSource? audio => gameObject.audio;
    public Camera? camera => gameObject.camera;
    public NetworkView? networkView => gameObject.networkView;

    public void SendMessage(string method, object? arg = null) => gameObject.SendMessage(method, arg);

    /// <summary>
    /// By default a component is not copied when its GameObject is cloned; a subclass must override
    /// this to be copied.
    /// </summary>
    internal virtual Component? CloneComponent() => null;
    internal virtual void RemapAfterClone(Component original, Dictionary<GameObject, GameObject> goMap, Dictionary<Component, Component> compMap) { }
    internal virtual void OnAttached() { }
    internal virtual void OnEnterScene() { }
    internal virtual void OnBecameActive() { }
    internal virtual void OnLayerChanged() { }

    internal override void DestroyNow()
    {
        if (_destroyed) return;
        base.DestroyNow();
        // The component removes itself from its owner's list before OnDestroyed runs, so the hook
        // no longer finds it there.
        gameObject?.components.Remove(this);
        OnDestroyed();
    }
    internal virtual void OnDestroyed() { }
}

/// <summary>Enable/disable script component.</summary>
public class Behaviour : Component
{
    /// <summary>
    /// Only a stored flag here, defaulting to true.
    /// </summary>
    public virtual bool enabled { get; set; } = true;
}
