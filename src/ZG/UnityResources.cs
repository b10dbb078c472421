/*
 * Rebuilds engine-side objects from data exported as JSON and engine resource files. EnsureIndex
 * reads Index.json and Materials.json once. Every public entry point calls it first, so the
 * category maps and material definitions are ready before any lookup. BuildObjects turns a flat
 * array of objects into GameObjects in two passes: first the hierarchy, then components through
 * BuildComponent. BuildComponent pulls meshes, materials, clips, audio and fonts through loaders
 * that memoize their results in static dictionaries. NetworkView observed links go into a shared
 * static list and are resolved only after every object's components exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Reflection;
using Godot;

namespace ZG;

/// <summary>
/// 自研 Resources + prefab 构建器：
///  (1) Resources.Load(path, type)   —— 解 Index.json 里的相对路径
///  (2) LoadSceneTemplates(scene)    —— 从 &lt;scene&gt;.json 建出场景的根 GameObject 模板
/// </summary>
internal static class UnityResources
{
    /// <summary>
    /// Prefix for Index.json, Materials.json and the Meshes/ and Anims/ folders. Paths stored
    /// inside Index.json are used exactly as written, with no prefix added.
    /// </summary>
    private const string Root = "res://Unity/";

    /// <summary>
    /// Maps from normalized Resources key to file path, filled by EnsureIndex. A null _prefabs
    /// means the index has not been read yet. _fonts values may be null.
    /// </summary>
    private static Dictionary<string, string>? _prefabs, _textures, _texts, _fonts, _scenes, _resMaterials;
    /// <summary>
    /// Material definitions keyed by guid. They are JsonElements that point into _materialDoc, so
    /// that document must stay alive and undisposed for as long as these entries are read.
    /// </summary>
    private static Dictionary<string, JsonElement>? _materialDefs;
    private static JsonDocument? _materialDoc;
    /// <summary>
    /// Holds shared template roots that every later request for the same key returns. A prefab
    /// whose objects array is empty caches a null root.
    /// </summary>
    private static readonly Dictionary<string, GameObject> _prefabCache = new();
    /// <summary>
    /// Material, mesh and clip caches also store null for a guid that could not be resolved, so a
    /// miss is not looked up again.
    /// </summary>
    private static readonly Dictionary<string, Material?> _materialCache = new();
    private static readonly Dictionary<string, Mesh?> _meshCache = new();
    private static readonly Dictionary<string, AnimationClip?> _clipCache = new();

    /// <summary>
    /// Texture and audio caches are keyed by resource path and hold wrappers even when the engine
    /// resource failed to load.
    /// </summary>
    private static readonly Dictionary<string, Texture2D?> _textureCache = new();
    private static readonly Dictionary<string, AudioClip?> _audioCache = new();
    /// <summary>
    /// Font cache key is the path, else the font name, else "default". See LoadFont.
    /// </summary>
    private static readonly Dictionary<string, Font> _fontCache = new();
    /// <summary>
    /// Text assets are keyed by the normalized Resources key, so each text file is read at most
    /// once.
    /// </summary>
    private static readonly Dictionary<string, TextAsset> _textCache = new();
    /// <summary>
    /// Unknown script names are cached as null as well, so a failed reflection lookup runs once per
    /// name.
    /// </summary>
    private static readonly Dictionary<string, Type?> _typeCache = new();
    // 序列化期间尚未创建的 NetworkView.observed 目标（同图指向）。
    private static readonly List<(NetworkView def, GameObject go, string observed)> _pendingObserved = new();

    /// <summary>
    /// Returns an empty string when the file cannot be opened. LoadMesh and LoadClip test for that
    /// empty result before parsing.
    /// </summary>
    private static string ReadText(string path)
    {
        using var f = Godot.FileAccess.Open(path, Godot.FileAccess.ModeFlags.Read);
        return f?.GetAsText() ?? string.Empty;
    }

    private static void EnsureIndex()
    {
        // Guard that makes EnsureIndex idempotent: everything below runs only on the first call.
        if (_prefabs != null) return;
        _prefabs = new(); _textures = new(); _texts = new(); _fonts = new(); _scenes = new(); _resMaterials = new();
        using JsonDocument doc = JsonDocument.Parse(ReadText(Root + "Index.json"));
        // Fill skips a section that is absent, so the index may omit any category.
        Fill(doc.RootElement, "prefabs", _prefabs);
        Fill(doc.RootElement, "textures", _textures);
        Fill(doc.RootElement, "text", _texts);
        if (doc.RootElement.TryGetProperty("scenes", out _)) Fill(doc.RootElement, "scenes", _scenes);
        // Material entries map a Resources key to a guid in Materials.json, not to a file path.
        if (doc.RootElement.TryGetProperty("materials", out var mats))
            foreach (JsonProperty p in mats.EnumerateObject()) _resMaterials[p.Name] = p.Value.GetString()!;
        // A font entry whose value is not a string is kept with a null path. Load then calls
        // LoadFont with no path, and LoadFont falls back to a bitmap font looked up by name.
        if (doc.RootElement.TryGetProperty("fonts", out var fonts))
            foreach (JsonProperty p in fonts.EnumerateObject())
                _fonts[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : null;
        // Kept open in a static field because the JsonElements copied into _materialDefs refer to
        // this document.
        _materialDoc = JsonDocument.Parse(ReadText(Root + "Materials.json"));
        _materialDefs = new Dictionary<string, JsonElement>();
        foreach (JsonProperty p in _materialDoc.RootElement.EnumerateObject()) _materialDefs[p.Name] = p.Value;
    }

    /// <summary>
    /// Copies only string-valued properties from one section into dst. A later duplicate key
    /// overwrites an earlier one.
    /// </summary>
    private static void Fill(JsonElement root, string key, Dictionary<string, string> dst)
    {
        if (!root.TryGetProperty(key, out JsonElement el)) return;
        foreach (JsonProperty p in el.EnumerateObject()) if (p.Value.ValueKind == JsonValueKind.String) dst[p.Name] = p.Value.GetString()!;
    }

    // ---- Resources.Load ------------------------------------------------------

    /// <summary>按 Resources 相对路径（无扩展名，小写、/ 分隔）加载。type 为 null 时视为 Object。</summary>
    public static Object? Load(string path, Type? type)
    {
        // A null or empty path returns null without a warning.
        if (string.IsNullOrEmpty(path)) return null;
        EnsureIndex();
        // Normalizes to match index keys: "\\Prefabs\\Hero/" becomes "prefabs/hero".
        string norm = path.Replace('\\', '/').Trim('/').ToLowerInvariant();
        // Object is treated like no type, so it goes through the untyped search in every category.
        if (type == typeof(Object)) type = null;

        // With a null type, or Object, every category is tried in this order and the first match wins: prefab,
        // texture, font, material, text. The warning is logged only in that untyped case.
        if (type == null || type == typeof(GameObject) || typeof(GameObject).IsAssignableFrom(type) || type == typeof(Object))
        {
            // A hit returns the cached template itself, not a copy.
            GameObject? pf = LoadPrefab(norm);
            if (pf != null) return pf;
        }
        // IsAssignableFrom lets any Texture subclass request, such as Texture2D, match this
        // branch.
        if (type == null || typeof(Texture).IsAssignableFrom(type))
        {
            if (_textures!.TryGetValue(norm, out var texPath) && texPath != null) return LoadTexture(texPath, null);
        }
        if (type == null || type == typeof(Font))
        {
            // Only an exact Font request matches. The last path segment becomes the font name:
            // "fonts/msyhbd-bold" gives "msyhbd-bold", which ImportFontSize then uses for its size
            // table.
            if (_fonts!.TryGetValue(norm, out var fontPath)) return LoadFont(fontPath, Path.GetFileName(norm));
        }
        if (type == null || type == typeof(Material))
        {
            if (_resMaterials!.TryGetValue(norm, out var mat)) return LoadMaterial(mat);
        }
        if (type == null || type == typeof(TextAsset))
        {
            if (_texts!.TryGetValue(norm, out var txt))
            {
                // On a cache miss the file is read once and wrapped. The asset's name is the
                // normalized key, not the file name.
                if (!_textCache.TryGetValue(norm, out TextAsset? ta))
                {
                    ta = new TextAsset { name = norm, text = ReadText(txt) };
                    _textCache[norm] = ta;
                }
                return ta;
            }
        }
        if (type == null) Debug.LogWarning("Resources.Load: '" + path + "' not found");
        return null;
    }

    // ---- 场景模板 ------------------------------------------------------------

    /// <summary>取场景（大小写不敏感）顶层根 GameObject 列表模板。</summary>
    public static List<GameObject> LoadSceneTemplates(string sceneName)
    {
        EnsureIndex();
        // The scene name is lowercased before lookup. An unknown scene yields an empty list rather
        // than null.
        if (!_scenes!.TryGetValue(sceneName.ToLowerInvariant(), out string? json)) return new();
        // Scenes are not cached: each call parses the JSON again and builds fresh objects.
        List<GameObject> all = BuildObjects(json);
        // Keeps only parentless objects. Children stay reachable through their transforms.
        return all.FindAll(g => g.transform.parent == null);
    }

    // ---- prefab --------------------------------------------------------------

    private static GameObject? LoadPrefab(string key)
    {
        // Once cached, the same root object is returned for every call with this key.
        if (_prefabCache.TryGetValue(key, out GameObject? cached)) return cached;
        if (!_prefabs!.TryGetValue(key, out string? json)) return null;
        List<GameObject> all = BuildObjects(json);
        // Object 0 is always parentless. When it is built, no earlier object exists for a parent
        // index to name, so object 0 serves as the prefab root.
        GameObject root = all.Count > 0 ? all[0] : null;
        // Buses are set before the root is cached, so every later caller sees them.
        AssignAudioBus(all, key);
        _prefabCache[key] = root;
        // Runs once per key, because later requests return from the cache above.
        Network.RememberPrefabPath(root, key);
        return root;
    }

    // audio 资源 JSON 不带 mixerGroup（AudioMixerGroup 是外引用）：按 prefab 路径归到对应 bus。
    private static void AssignAudioBus(List<GameObject> gos, string prefabKey)
    {
        // Examples: "audio/music/theme" gives Music, "audio/sound/cv_hi" gives Voice, and any
        // other key, including non-audio prefabs, gives SFX.
        string bus = prefabKey.StartsWith("audio/music/") ? "Music"
                   : prefabKey.StartsWith("audio/sound/cv_") ? "Voice" : "SFX";
        // Every AudioSource on every object of the prefab gets the bus, children included.
        foreach (GameObject g in gos)
            foreach (Component c in g.components)
                if (c is AudioSource s) s.bus = bus;
    }

    /// <summary>平铺对象列表 → 重建带层级 + 组件的 GameObject 数组。
    /// 两遍：先建全部 GO（含 parent 连线），再加组件（让 GetComponent 可取同物体其它组件）。</summary>
    private static List<GameObject> BuildObjects(string file)
    {
        using JsonDocument doc = JsonDocument.Parse(ReadText(file));
        // Each entry holds name, tag, active, layer, local transform, a parent index and a comps
        // array.
        JsonElement objs = doc.RootElement.GetProperty("objects");
        var gos = new List<GameObject>();
        foreach (JsonElement o in objs.EnumerateArray())
        {
            // addToScene: false keeps these as templates rather than live scene objects.
            var go = new GameObject(o.GetProperty("name").GetString(), addToScene: false) { tag = o.GetProperty("tag").GetString()! };
            go.SetActiveRaw(o.GetProperty("active").GetBoolean());
            go.LayerRaw = o.GetProperty("layer").GetInt32();
            go.transform.SetLocalRaw(V3(o.GetProperty("pos")), Q(o.GetProperty("rot")), V3(o.GetProperty("scale")));
            int par = o.GetProperty("parent").GetInt32();
            // The parent index must point at an earlier entry, because gos holds only the objects
            // built so far. Entry 3 may name parents 0 to 2; a forward index throws an
            // out-of-range exception.
            if (par >= 0) go.transform.SetParentRaw(gos[par].transform);
            gos.Add(go);
        }
        // The pending list is static and shared, so it is cleared before collecting this build's
        // NetworkView links.
        _pendingObserved.Clear();
        int idx = 0;
        // idx keeps the second enumeration aligned with the objects created in the first.
        foreach (JsonElement o in objs.EnumerateArray())
        {
            GameObject go = gos[idx++];
            // Components attach in JSON order, so GetComponent inside BuildComponent sees only
            // components listed earlier on the same object.
            foreach (JsonElement c in o.GetProperty("comps").EnumerateArray()) BuildComponent(go, c, gos);
            // Runs once for each component after the object's full component set is attached.
            foreach (Component comp in go.components) comp.OnLayerChanged();
        }
        // NetworkView.observed 引用同图 UnityEngine.Component——补连到具体实例。
        foreach ((NetworkView def, GameObject go, string observed) in _pendingObserved)
        {
            // "Transform" binds the owning object's transform. "MonoBehaviour" binds the first
            // attached MonoBehaviour, or null if there is none. Any other value, or a missing one,
            // leaves observed unset.
            if (observed == "Transform") def.observed = go.transform;
            else if (observed == "MonoBehaviour") def.observed = go.components.Find(x => x is MonoBehaviour);
        }
        _pendingObserved.Clear();
        return gos;
    }

    private static void BuildComponent(GameObject go, JsonElement c, List<GameObject> gos)
    {
        // A type string that matches no case adds nothing.
        string type = c.GetProperty("type").GetString()!;
        switch (type)
        {
            case "MeshFilter":
                // A missing mesh guid gives null, so the filter has no mesh.
                go.AttachComponent(new MeshFilter { sharedMesh = LoadMesh(Str(c, "mesh")) });
                break;
            case "MeshRenderer":
                {
                    var r = new MeshRenderer();
                    // Copied into a mutable list so that null slots can be filled from the
                    // TextMesh font below.
                    List<Material?> mats = new(Materials(c));
                    // Unity 资源带 MeshFilter + MeshRenderer，但 mesh 实际挂在 TextMesh 组件里
                    // （SerializedFile 指针为空）：MeshRenderer.mesh 运行时取自 TextMesh。
                    if (go.GetComponent(typeof(TextMesh)) is TextMesh tm && tm.font != null)
                    {
                        // Materials [] becomes [font material]. Materials ["g1", null] becomes
                        // [material g1, font material].
                        if (mats.Count == 0) mats.Add(null);
                        for (int i = 0; i < mats.Count; i++) mats[i] ??= tm.font.material;
                    }
                    r.InitMaterials(mats);
                    go.AttachComponent(r);
                    // A missing "enabled" flag counts as enabled.
                    r.enabled = Bool(c, "enabled", true);
                    break;
                }
            case "SkinnedMeshRenderer":
                {
                    var r = new SkinnedMeshRenderer { sharedMesh = LoadMesh(Str(c, "mesh")) };
                    r.InitMaterials(Materials(c));
                    var bones = new List<Transform?>();
                    // Bone entries are indices into gos. All objects already exist in this second
                    // pass, so a bone may point forward in the list. Non-numeric entries become
                    // null so positions stay aligned with the mesh's bone indices.
                    if (c.TryGetProperty("bones", out JsonElement blist))
                        foreach (JsonElement b in blist.EnumerateArray())
                            bones.Add(b.ValueKind == JsonValueKind.Number ? gos[b.GetInt32()].transform : null);
                    r.bones = bones.ToArray();
                    go.AttachComponent(r);
                    r.enabled = Bool(c, "enabled", true);
                    break;
                }
            case "Animation":
                {
                    var a = new Animation();
                    var extra = new List<AnimationClip?>();
                    foreach (JsonElement clipGuid in c.GetProperty("clips").EnumerateArray())
                    {
                        // Extra clips that fail to resolve are dropped, while the default clip is
                        // passed even when null.
                        AnimationClip? cl = LoadClip(clipGuid.GetString());
                        if (cl != null) extra.Add(cl);
                    }
                    // wrap is cast straight from the stored integer to WrapMode.
                    a.Setup(LoadClip(Str(c, "clip")), extra, Bool(c, "playAuto", false), (WrapMode)c.GetProperty("wrap").GetInt32());
                    go.AttachComponent(a);
                    a.enabled = Bool(c, "enabled", true);
                    break;
                }
            case "NetworkView":
                {
                    var n = new NetworkView { stateSynchronization = (NetworkStateSynchronization)c.GetProperty("stateSync").GetInt32() };
                    go.AttachComponent(n);
                    n.enabled = Bool(c, "enabled", true);
                    // Resolved in BuildObjects once all objects have their components.
                    _pendingObserved.Add((n, go, Str(c, "observed")!));
                    break;
                }
            case "TextMesh":
                {
                    var tm = new TextMesh();
                    Color? col = null;
                    // A color is passed only when stored as an array. Otherwise null goes to
                    // Setup.
                    if (c.TryGetProperty("color", out JsonElement el) && el.ValueKind == JsonValueKind.Array) col = Col(el);
                    tm.Setup(Str(c, "text") ?? string.Empty, c.GetProperty("anchor").GetInt32(), c.GetProperty("alignment").GetInt32(),
                             (float)c.GetProperty("charSize").GetDouble(), c.GetProperty("fontSize").GetInt32(),
                             (float)c.GetProperty("lineSpacing").GetDouble(), LoadFont(Str(c, "font"), Str(c, "fontName")), col);
                    go.AttachComponent(tm);
                    break;
                }
            case "AudioSource":
                {
                    var a = new AudioSource();
                    // LoadAudio returns a wrapper for any non-null path, even when no stream
                    // loads.
                    a.Setup(LoadAudio(Str(c, "clip")), Bool(c, "playOnAwake", false), (float)c.GetProperty("volume").GetDouble(),
                            (float)c.GetProperty("pitch").GetDouble(), Bool(c, "loop", false), Bool(c, "mute", false));
                    go.AttachComponent(a);
                    break;
                }
            case "ParticleEmitter":
                {
                    // Flags are stored as numbers, and any non-zero value means true. Keys keep
                    // their stored spelling and casing, such as "Emit" and "Simulate in
                    // Worldspace?". Absent values use the defaults shown: Emit defaults to 1, so
                    // emit is true, and a missing Ellipsoid gives Vector3.one.
                    var p = new ParticleEmitter
                    {
                        emit = Num(c, "Emit", 1f) != 0f, minSize = Num(c, "minSize", 0.1f), maxSize = Num(c, "maxSize", 0.1f),
                        minEnergy = Num(c, "minEnergy", 3f), maxEnergy = Num(c, "maxEnergy", 3f),
                        minEmission = Num(c, "minEmission", 50f), maxEmission = Num(c, "maxEmission", 50f),
                        emitterVelocityScale = Num(c, "emitterVelocityScale", 0f), angularVelocity = Num(c, "angularVelocity", 0f),
                        rndAngularVelocity = Num(c, "rndAngularVelocity", 0f), rndRotation = Num(c, "rndRotation", 0f) != 0f,
                        oneShot = Num(c, "OneShot", 0f) != 0f, useWorldSpace = Num(c, "Simulate in Worldspace?", 0f) != 0f,
                        minEmitterRange = Num(c, "MinEmitterRange", 0f),
                        worldVelocity = V3Opt(c, "worldVelocity"), localVelocity = V3Opt(c, "localVelocity"),
                        rndVelocity = V3Opt(c, "rndVelocity"), tangentVelocity = V3Opt(c, "tangentVelocity"),
                        ellipsoid = c.TryGetProperty("Ellipsoid", out JsonElement el) ? V3(el) : Vector3.one,
                        enabled = Num(c, "Enabled", 1f) != 0f
                    };
                    go.AttachComponent(p);
                    break;
                }
            case "ParticleAnimator":
                {
                    var a = new ParticleAnimator
                    {
                        doesAnimateColor = Bool(c, "doesAnimateColor", true), sizeGrow = Num(c, "sizeGrow", 0f),
                        force = V3Opt(c, "force"), rndForce = V3Opt(c, "rndForce"),
                        damping = Num(c, "damping", 1f), autodestruct = Bool(c, "autodestruct", false)
                    };
                    // Each color is a packed uint with red in the low byte. 0x80FF0000 unpacks to
                    // r=0, g=0, b=1, a=128/255≈0.502.
                    if (c.TryGetProperty("colorsRgba", out JsonElement cl))
                    {
                        var cols = new List<Color>();
                        foreach (JsonElement v in cl.EnumerateArray())
                        {
                            uint u = v.GetUInt32();
                            cols.Add(new Color((u & 0xffu) / 255f, ((u >> 8) & 0xffu) / 255f, ((u >> 16) & 0xffu) / 255f, ((u >> 24) & 0xffu) / 255f));
                        }
                        while (cols.Count < 5) cols.Add(Color.white);     // UF_Hit.EmitInit 等运行时补色
                        a.colorAnimation = cols.ToArray();
                    }
                    go.AttachComponent(a);
                    break;
                }
            case "ParticleRenderer":
                {
                    var r = new ParticleRenderer
                    {
                        cameraVelocityScale = Num(c, "cameraVelocityScale", 0f), particleRenderMode = (int)Num(c, "stretch", 0f),
                        lengthScale = Num(c, "lengthScale", 2f), velocityScale = Num(c, "velocityScale", 0f),
                        maxParticleSize = Num(c, "maxParticleSize", 0.25f), uvAnimationCycles = Num(c, "uvCycles", 1f)
                    };
                    // The first element is the X tile count and the second the Y tile count.
                    if (c.TryGetProperty("uvTiles", out JsonElement uv))
                    {
                        JsonElement.ArrayEnumerator e = uv.EnumerateArray();
                        e.MoveNext(); r.uvAnimationXTile = e.Current.GetInt32();
                        e.MoveNext(); r.uvAnimationYTile = e.Current.GetInt32();
                    }
                    r.InitMaterials(Materials(c));
                    go.AttachComponent(r);
                    r.enabled = Bool(c, "enabled", true);
                    break;
                }
            case "Camera":
                {
                    var cam = new Camera();
                    // Defaults: perspective, ortho size 5, fov 60, near 0.3, far 1000, clear mode
                    // 2. cullingMask is read as a double, then cast to long, then to int, which
                    // accepts unsigned values: 4294967295 becomes -1 (all bits set) in C#'s
                    // default unchecked context, where GetInt32 would throw.
                    cam.Setup(Bool(c, "ortho", false), Num(c, "orthoSize", 5f), Num(c, "fov", 60f), Num(c, "near", 0.3f), Num(c, "far", 1000f),
                              Num(c, "depth", 0f), (int)Num(c, "clear", 2f), (int)(long)c.GetProperty("cullingMask").GetDouble(),
                              c.TryGetProperty("bg", out JsonElement bg) && bg.ValueKind == JsonValueKind.Array ? Col(bg) : Color.black);
                    go.AttachComponent(cam);
                    break;
                }
            case "MonoBehaviour":
                {
                    // The script name is resolved to a type in the ZG namespace of this assembly.
                    // A missing name, an unknown type, or a type that is not a MonoBehaviour adds
                    // nothing.
                    string? script = Str(c, "script");
                    Type? t = script != null ? FindType(script) : null;
                    if (t != null && typeof(MonoBehaviour).IsAssignableFrom(t))
                    {
                        // The true argument allows a non-public parameterless constructor.
                        var mb = (MonoBehaviour)Activator.CreateInstance(t, true)!;
                        go.AttachComponent(mb);
                        mb.enabled = Bool(c, "enabled", true);
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Looks only for "ZG." + name in this assembly and caches the result, including null.
    /// </summary>
    internal static Type? FindType(string name)
    {
        if (_typeCache.TryGetValue(name, out Type? t)) return t;
        t = typeof(UnityResources).Assembly.GetType("ZG." + name);
        _typeCache[name] = t;
        return t;
    }

    /// <summary>
    /// Keeps slot order. Non-string entries become null slots, and a missing "materials" property
    /// gives an empty list.
    /// </summary>
    private static IEnumerable<Material?> Materials(JsonElement c)
    {
        var list = new List<Material?>();
        if (c.TryGetProperty("materials", out JsonElement arr))
            foreach (JsonElement m in arr.EnumerateArray())
                list.Add(m.ValueKind == JsonValueKind.String ? LoadMaterial(m.GetString()) : null);
        return list;
    }

    /// <summary>
    /// A null guid returns null without touching the cache.
    /// </summary>
    internal static Material? LoadMaterial(string? guid)
    {
        if (guid == null) return null;
        EnsureIndex();
        if (_materialCache.TryGetValue(guid, out Material? cached)) return cached;
        // An unknown guid is cached as null.
        if (!_materialDefs!.TryGetValue(guid, out JsonElement d)) { _materialCache[guid] = null; return null; }
        // 名须在 Shader 赋值之前设置：引擎按名特判（"Outline"）——Shader.Find 取 stock 实例会覆盖名。
        var m = new Material(Shader.Find(Str(d, "shader"))!) { name = Str(d, "name") };
        bool repeat = false, nearest = false;
        // wrap 0 turns on repeat and filter 0 turns on nearest filtering. Without texSettings both
        // stay false.
        if (d.TryGetProperty("texSettings", out JsonElement texSettings) && texSettings.ValueKind == JsonValueKind.Object)
        { repeat = texSettings.GetProperty("wrap").GetInt32() == 0; nearest = texSettings.GetProperty("filter").GetInt32() == 0; }
        m.repeat = repeat; m.nearest = nearest;
        m.shader = m.shader;                                         // 显式赋值才触发 DoOutline
        string? tex = Str(d, "tex");
        // The texture is loaded with no explicit name, so its name is taken from the file name.
        if (tex != null) m.mainTexture = LoadTexture(tex, null);
        if (d.TryGetProperty("colors", out JsonElement colors))
            foreach (JsonProperty p in colors.EnumerateObject()) m.SetColor(p.Name, Col(p.Value));
        // Scale and offset are applied only when both are present.
        if (d.TryGetProperty("texScale", out JsonElement texScale) && d.TryGetProperty("texOffset", out JsonElement texOffset))
            m.SetTextureScaleOffset(V2(texScale), V2(texOffset));
        // -1 marks "no queue stored". Only a non-negative number overrides the material's render
        // queue.
        int queue = d.TryGetProperty("queue", out JsonElement qe) && qe.ValueKind == JsonValueKind.Number ? qe.GetInt32() : -1;
        if (queue >= 0) m.renderQueue = queue;
        _materialCache[guid] = m;
        return m;
    }

    /// <summary>
    /// Never returns null: when both load paths fail, the wrapper holds a null Godot texture. The
    /// name argument only matters on the first load of a path, because later calls return the
    /// cached wrapper.
    /// </summary>
    internal static Texture2D LoadTexture(string resPath, string? name)
    {
        if (_textureCache.TryGetValue(resPath, out Texture2D? cached)) return cached;
        // GD.Load is attempted only when ResourceLoader.Exists reports the path.
        Godot.Texture2D? g = ResourceLoader.Exists(resPath) ? GD.Load<Godot.Texture2D>(resPath) : null;
        // editor .import 索引覆盖不全时直读文件：texture 一律按图片解码。
        if (g == null)
        {
            // The fallback decodes the file directly as an image. A null result leaves g null.
            Godot.Image? img = Godot.Image.LoadFromFile(resPath);
            if (img != null) g = ImageTexture.CreateFromImage(img);
        }
        var tex = new Texture2D(g, name ?? Path.GetFileNameWithoutExtension(resPath));
        _textureCache[resPath] = tex;
        return tex;
    }

    internal static Mesh? LoadMesh(string? guid)
    {
        // Mesh 按 guid 从 Meshes/<guid>.json 读取
        if (guid == null) return null;
        if (_meshCache.TryGetValue(guid, out Mesh? cached)) return cached;
        string txt = ReadText(Root + "Meshes/" + guid + ".json");
        // An empty read means the file is missing, and null is cached for the guid.
        if (string.IsNullOrEmpty(txt)) { _meshCache[guid] = null; return null; }
        using JsonDocument doc = JsonDocument.Parse(txt);
        JsonElement s = doc.RootElement;
        var m = new Mesh { name = Str(s, "name") };
        // count is the vertex count and sizes every per-vertex array.
        int count = s.GetProperty("count").GetInt32();
        if (s.TryGetProperty("v", out JsonElement v))
        {
            // "v" holds flat xyz triplets, so it needs count*3 floats: count 2 reads f[0..5].
            float[] f = Floats(v); m._vertices = new Vector3[count];
            for (int i = 0; i < count; i++) m._vertices[i] = new Vector3(f[i * 3], f[i * 3 + 1], f[i * 3 + 2]);
        }
        if (s.TryGetProperty("uv", out JsonElement uv))
        {
            float[] f = Floats(uv); m._uv = new Vector2[count];
            // The loop also stops at the end of the data, so a short uv array leaves the remaining
            // entries at the default (0,0).
            for (int i = 0; i < count && i * 2 + 1 < f.Length; i++) m._uv[i] = new Vector2(f[i * 2], f[i * 2 + 1]);
        }
        if (s.TryGetProperty("uv2", out JsonElement uv2))
        {
            float[] f = Floats(uv2); m._uv2 = new Vector2[count];
            for (int i = 0; i < count && i * 2 + 1 < f.Length; i++) m._uv2[i] = new Vector2(f[i * 2], f[i * 2 + 1]);
        }
        if (s.TryGetProperty("c", out JsonElement cc))
        {
            // stride is floats per vertex: 8 floats for 2 vertices gives stride 4 and RGBA colors,
            // while 6 floats for 2 vertices gives stride 3 and all-white colors.
            float[] f = Floats(cc); int stride = f.Length / Math.Max(1, count); m._colors = new Color[count];
            for (int i = 0; i < count; i++) m._colors[i] = stride >= 4 ? new Color(f[i * 4], f[i * 4 + 1], f[i * 4 + 2], f[i * 4 + 3]) : Color.white;
        }
        // Each "sub" entry is one submesh's index list.
        m._submeshes = new List<int[]>();
        foreach (JsonElement sm in s.GetProperty("sub").EnumerateArray())
        {
            var l = new List<int>();
            foreach (JsonElement t in sm.EnumerateArray()) l.Add(t.GetInt32());
            m._submeshes.Add(l.ToArray());
        }
        // A mesh with no submeshes gets one empty submesh, so at least one always exists.
        if (m._submeshes.Count == 0) m._submeshes.Add(Array.Empty<int>());
        if (s.TryGetProperty("bind", out JsonElement bind))
        {
            var bp = new List<Matrix4x4>();
            foreach (JsonElement b in bind.EnumerateArray())
            {
                float[] f = Floats(b);   // 列主序 16 元素 = Unity Matrix4x4.m 布局
                bp.Add(new Matrix4x4 { m00 = f[0], m01 = f[1], m02 = f[2], m03 = f[3], m10 = f[4], m11 = f[5], m12 = f[6], m13 = f[7],
                    m20 = f[8], m21 = f[9], m22 = f[10], m23 = f[11], m30 = f[12], m31 = f[13], m32 = f[14], m33 = f[15] });
            }
            m._bindposes = bp.ToArray();
        }
        // Needs both weights and indices, four of each per vertex. Vertex 2 reads wf[8..11] and
        // ix[8..11]. The loop is bounded by the weight array's length.
        if (s.TryGetProperty("bw", out JsonElement bw) && s.TryGetProperty("bi", out JsonElement bi))
        {
            float[] wf = Floats(bw);
            int[] ix = Ints(bi);
            m._boneWeights = new BoneWeight[count];
            for (int i = 0; i < count && i * 4 + 3 < wf.Length; i++)
                m._boneWeights[i] = new BoneWeight { weight0 = wf[i * 4], weight1 = wf[i * 4 + 1], weight2 = wf[i * 4 + 2], weight3 = wf[i * 4 + 3],
                    boneIndex0 = ix[i * 4], boneIndex1 = ix[i * 4 + 1], boneIndex2 = ix[i * 4 + 2], boneIndex3 = ix[i * 4 + 3] };
        }
        _meshCache[guid] = m;
        return m;
    }

    internal static AnimationClip? LoadClip(string? guid)
    {
        if (guid == null) return null;
        if (_clipCache.TryGetValue(guid, out AnimationClip? cached)) return cached;
        // Clips live at Anims/<guid>.json under the root. An empty read caches null.
        string txt = ReadText(Root + "Anims/" + guid + ".json");
        if (string.IsNullOrEmpty(txt)) { _clipCache[guid] = null; return null; }
        using JsonDocument doc = JsonDocument.Parse(txt);
        JsonElement s = doc.RootElement;
        var cl = new AnimationClip { name = Str(s, "name"), wrapMode = (WrapMode)s.GetProperty("wrap").GetInt32(), _length = (float)s.GetProperty("length").GetDouble() };
        foreach (JsonElement cur in s.GetProperty("curves").EnumerateArray())
        {
            // kind: 0 = pos, 1 = rot, 2 = scale, 3 = other
            int kind = Str(cur, "kind") switch { "pos" => 0, "rot" => 1, "scale" => 2, _ => 3 };
            // Rotation keys carry 4 components (a quaternion), position and scale 3, and any other
            // curve 1.
            int comps = kind switch { 1 => 4, 3 => 1, _ => 3 };
            JsonElement keys = cur.GetProperty("keys");
            int n = keys.GetArrayLength();
            // values, ins and outs are flat arrays indexed by key*comps+component.
            var cv = new ClipCurve { path = Str(cur, "path") ?? string.Empty, kind = kind, comps = comps,
                times = new float[n], values = new float[n * comps], ins = new float[n * comps], outs = new float[n * comps] };
            int i = 0;
            foreach (JsonElement key in keys.EnumerateArray())
            {
                // For a rotation key, comps is 4 and the key holds 13 floats: f[0] is the time,
                // f[1..4] the values, f[5..8] the in tangents, f[9..12] the out tangents.
                float[] f = Floats(key);   // [time, v.., in.., out..]
                cv.times[i] = f[0];
                for (int k = 0; k < comps; k++) { cv.values[i * comps + k] = f[1 + k]; cv.ins[i * comps + k] = f[1 + comps + k]; cv.outs[i * comps + k] = f[1 + 2 * comps + k]; }
                i++;
            }
            cl.curves.Add(cv);
        }
        _clipCache[guid] = cl;
        return cl;
    }

    internal static AudioClip? LoadAudio(string? resPath)
    {
        if (resPath == null) return null;
        if (_audioCache.TryGetValue(resPath, out AudioClip? cached)) return cached;
        // The stream is null when the path is not a known resource, and the wrapper is still
        // cached.
        AudioStream? s = ResourceLoader.Exists(resPath) ? GD.Load<AudioStream>(resPath) : null;
        var c = new AudioClip { gd = s, name = Path.GetFileNameWithoutExtension(resPath) };
        _audioCache[resPath] = c;
        return c;
    }

    internal static Font LoadFont(string? resPath, string? fontName)
    {
        // The key prefers the path, so two calls with the same path but different names share the
        // first call's Font.
        string key = resPath ?? fontName ?? "default";
        if (_fontCache.TryGetValue(key, out Font? cached)) return cached;
        var f = new Font { name = fontName ?? "default" };
        // A Godot font is used when the path exists as a resource. Otherwise a bitmap font is
        // loaded by name.
        if (resPath != null && ResourceLoader.Exists(resPath)) f.gd = GD.Load<Godot.Font>(resPath);
        if (f.gd == null) f.bitmap = BitmapFont.Load(fontName);
        // The size lookup uses the font name when given, else the path.
        f.defaultSize = ImportFontSize(fontName ?? resPath, f.bitmap);
        _fontCache[key] = f;
        return f;
    }

    /// <summary>参考 Font 导入 size：优先支持原字体栅格字节的 BMFont，其次名称里的像素尺寸；
    /// 最后按 UnityPlayer WinData.dat 的 Font Create 参数表兜底。</summary>
    internal static int ImportFontSize(string fontName, BitmapFont bitmap)
    {
        // A bitmap font's own size takes precedence over both name-based rules.
        if (bitmap != null) return bitmap.Size;
        string name = Path.GetFileName(fontName ?? string.Empty);
        // Unity 动态 atlas 的 digest 后缀可直接携带建图尺寸，例如 MSYHBD_25px_<hash>。
        System.Text.RegularExpressions.Match px = System.Text.RegularExpressions.Regex.Match(name, @"_(\d+)px");
        // "MSYHBD_25px_ab12" yields 25.
        if (px.Success) return int.Parse(px.Groups[1].Value);
        // Lowercases the file name without extension and strips a trailing "_" plus eight hex
        // digits: "Helvetica_0a1b2c3d.ttf" becomes "helvetica", which maps to 40 below.
        string lookup = System.Text.RegularExpressions.Regex.Replace(
            Path.GetFileNameWithoutExtension(name).ToLowerInvariant(), @"_[0-9a-f]{8}$", "");
        // Library/unity default/resources 的 Create 片段记录默认 DynamicFontSize。
        return lookup switch
        {
            "helvetica" => 40,                    // Library/unity default/resources sharedAssets27
            "msyhbd-bold" => 38,                  // WinData Font Create(96,38,true,true,...MSYHBD...)
            "dfphaibaow12-gb_highscore" => 38,    // WinData Font Create(104,38,...)
            "dfphaibaow12-gb_levelicon" => 27,    // WinData Font Create(123,27,...)
            _ => 16,                              // WinData Font Create(74,16,...)
        };
    }

    // ---- json 工具 -----------------------------------------------------------

    private static string? Str(JsonElement e, string k) => e.TryGetProperty(k, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
    /// <summary>
    /// Accepts true, false, or a number (non-zero means true). Any other kind, or a missing key,
    /// gives the default.
    /// </summary>
    private static bool Bool(JsonElement e, string k, bool def) => e.TryGetProperty(k, out JsonElement v)
        ? v.ValueKind switch { JsonValueKind.True => true, JsonValueKind.False => false, JsonValueKind.Number => v.GetDouble() != 0, _ => def } : def;
    /// <summary>
    /// Only JSON numbers count. Strings and nulls give the default.
    /// </summary>
    private static float Num(JsonElement e, string k, float def) => e.TryGetProperty(k, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? (float)v.GetDouble() : def;
    private static float[] Floats(JsonElement a) { float[] r = new float[a.GetArrayLength()]; int i = 0; foreach (JsonElement e in a.EnumerateArray()) r[i++] = (float)e.GetDouble(); return r; }
    private static int[] Ints(JsonElement a) { int[] r = new int[a.GetArrayLength()]; int i = 0; foreach (JsonElement e in a.EnumerateArray()) r[i++] = e.GetInt32(); return r; }
    /// <summary>
    /// Pads missing components with zero: [1,2] gives (1,2,0).
    /// </summary>
    private static Vector3 V3(JsonElement a) { float[] f = Floats(a); return new Vector3(f.Length > 0 ? f[0] : 0f, f.Length > 1 ? f[1] : 0f, f.Length > 2 ? f[2] : 0f); }
    /// <summary>
    /// Absent or non-array values give Vector3.zero.
    /// </summary>
    private static Vector3 V3Opt(JsonElement e, string k) => e.TryGetProperty(k, out JsonElement v) && v.ValueKind == JsonValueKind.Array ? V3(v) : Vector3.zero;
    private static Vector2 V2(JsonElement a) { float[] f = Floats(a); return new Vector2(f.Length > 0 ? f[0] : 0f, f.Length > 1 ? f[1] : 0f); }
    /// <summary>
    /// Exactly four elements are required, otherwise identity. The result is normalized.
    /// </summary>
    private static Quaternion Q(JsonElement a) { float[] f = Floats(a); return f.Length == 4 ? new Quaternion(f[0], f[1], f[2], f[3]).Normalized() : Quaternion.identity; }
    /// <summary>
    /// Needs at least three elements. Alpha defaults to 1 when only RGB is stored.
    /// </summary>
    private static Color Col(JsonElement a) { float[] f = Floats(a); return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1f); }
}
