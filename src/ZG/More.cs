/*
 * Keeps text, camera and resource state in plain fields and pushes it into Godot nodes. Each
 * TextMesh setter stores its value and then calls Refresh, which creates a Label3D under the
 * owning transform's node on first use and then recomputes its font, size, color, priority and
 * alignment. Camera registers itself with the runtime when it enters the scene and copies its
 * settings into an attached Camera3D in Sync, which both point-conversion methods call first.
 * Resources forwards loads to UnityResources, and TextAsset returns its text as UTF-8 bytes.
 */
using System;
using Godot;
using GdColor = Godot.Color;
using GdVector3 = Godot.Vector3;
using GdVector2 = Godot.Vector2;

namespace ZG
{
    // ===== UI / Text =====
    public class TextMesh : Component
    {
        private string _text = string.Empty;
        private float _charSize = 1f, _lineSpacing = 1f;
        /// <summary>
        /// _matColor is the material tint set by ApplyMaterial, and Refresh multiplies it with
        /// _color, so both start as white to leave the text color unchanged.
        /// </summary>
        private Color _color = Color.white, _matColor = Color.white;
        /// <summary>
        /// The label is created on the first Refresh that has a gameObject, and until then layer
        /// and visibility calls do nothing.
        /// </summary>
        private Label3D? _label;
        internal Font? _font;
        private int _fontSize;
        private TextAnchor _anchor;
        private TextAlignment _alignment;
        private Godot.Texture2D? _matTexture;
        private int _priority;

        /// <summary>
        /// Null is stored as an empty string, so Refresh never hands null to the label.
        /// </summary>
        public string text { get => _text; set { _text = value ?? string.Empty; Refresh(); } }
        public float characterSize { get => _charSize; set { _charSize = value; Refresh(); } }
        public int fontSize { get => _fontSize; set { _fontSize = value; Refresh(); } }
        public TextAnchor anchor { get => _anchor; set { _anchor = value; Refresh(); } }
        public TextAlignment alignment { get => _alignment; set { _alignment = value; Refresh(); } }
        public float lineSpacing { get => _lineSpacing; set { _lineSpacing = value; Refresh(); } }
        public Font? font { get => _font; set { _font = value; Refresh(); } }
        public Color color { get => _color; set { _color = value; Refresh(); } }

        /// <summary>本地 Z 偏移。</summary>
        public float offsetZ { get; set; }

        /// <summary>
        /// Assigns fields directly without calling Refresh, so it can run before attachment. The
        /// ints are cast to the enums, and a null color keeps the current one.
        /// </summary>
        internal void Setup(string t, int anchorV, int alignV, float charSize, int fontSizeV,
            float lineSpacingV, Font? f, Color? col)
        {
            _text = t; _anchor = (TextAnchor)anchorV; _alignment = (TextAlignment)alignV;
            _charSize = charSize; _fontSize = fontSizeV; _lineSpacing = lineSpacingV; _font = f;
            if (col.HasValue) _color = col.Value;
        }

        /// <summary>
        /// The copy gets only the fields Setup takes, and its label is built when it is attached.
        /// </summary>
        internal override Component CloneComponent()
        {
            var c = new TextMesh();
            c.Setup(_text, (int)_anchor, (int)_alignment, _charSize, _fontSize, _lineSpacing, _font, _color);
            return c;
        }

        internal override void OnAttached() => Refresh();

        /// <summary>
        /// Refresh also calls this right after creating the label, so a new label picks up the
        /// current layer.
        /// </summary>
        internal override void OnLayerChanged()
        {
            if (_label != null) _label.Layers = UnityLayers.ToGodotMask(gameObject.layer);
        }

        // TextMesh 使用的材质（贴图、颜色与渲染队列）
        internal void ApplyMaterial(ZG.Material? m)
        {
            // With a null material the previous tint, texture and priority are kept and only
            // Refresh runs. For example, render queue 3100 gives priority 100, and 2000 clamps to
            // -128.
            if (m != null)
            {
                _matColor = m.GetColor("_Color");
                _matTexture = m.mainTexture?.gd;
                // Unity Transparent 队列 3000 附近 → Godot 相对优先级
                _priority = Math.Clamp(m.renderQueue - 3000, -128, 127);
            }
            Refresh();
        }

        internal void SetVisible(bool v) { if (_label != null) _label.Visible = v; }

        private void Refresh()
        {
            // Does nothing until a gameObject exists, which is why OnAttached calls it.
            if (gameObject == null) return;
            if (_label == null)
            {
                // With depth testing off and shading disabled, the text draws over geometry and
                // ignores lighting, so ordering comes from RenderPriority.
                _label = new Label3D
                {
                    NoDepthTest = true,
                    Shaded = false,
                    DoubleSided = true,
                    Billboard = BaseMaterial3D.BillboardModeEnum.Disabled,
                    OutlineSize = 0,
                    AlphaCut = Label3D.AlphaCutMode.Disabled,
                    // 线性过滤；Nearest 会有明显锯齿
                    TextureFilter = BaseMaterial3D.TextureFilterEnum.Linear,
                    AutoTranslateMode = Node.AutoTranslateModeEnum.Always,
                };
                transform.node.AddChild(_label);
                OnLayerChanged();
            }
            _label.Text = _text;
            // A Godot font takes precedence, and otherwise a bitmap font is built for the current
            // material texture. With neither, the label keeps the font it already has.
            if (_font?.gd != null) _label.Font = _font.gd;
            else if (_font?.bitmap != null) _label.Font = _font.bitmap.For(_matTexture);
            // Unity fontSize=0（默认字体） → 使用字体默认大小
            var fs = _fontSize > 0 ? _fontSize : (_font?.defaultSize ?? 16);
            // Unity TextMesh 字形视角高度 = fontSize × 0.1 × characterSize，
            // 按 Label3D 像素律（text_px / fontSize / pixelSize = 2×视角高度）换算
            _label.FontSize = fs * 2;
            // For example, fontSize 0 with no font gives fs 16 and FontSize 32, and characterSize
            // 1 gives a PixelSize of 0.05 world units.
            _label.PixelSize = 0.1f * _charSize / 2f;
            // For example, lineSpacing 1.5 with fs 16 adds 16 pixels, while 1.0 adds none.
            _label.LineSpacing = (_lineSpacing - 1f) * fs * 2f; // 2×视角高度倍额外行间距
            var col = _color * _matColor;
            _label.Modulate = new GdColor(col.r, col.g, col.b, col.a);
            _label.RenderPriority = _priority;
            // The anchor value is read as a 3x3 grid: value % 3 picks the column and value / 3 the
            // row, so 4 centers both ways and 8 is bottom-right.
            _label.HorizontalAlignment = ((int)_anchor % 3) switch { 0 => HorizontalAlignment.Left, 1 => HorizontalAlignment.Center, _ => HorizontalAlignment.Right };
            _label.VerticalAlignment = ((int)_anchor / 3) switch { 0 => VerticalAlignment.Top, 1 => VerticalAlignment.Center, _ => VerticalAlignment.Bottom };
        }
    }

    /// <summary>
    /// Settings live in fields, and the Godot camera sees them only when Sync runs.
    /// </summary>
    public class Camera : Behaviour
    {
        internal Godot.Camera3D? gd;
        private float _orthoSize = 5f, _fov = 60f, _near = 0.3f, _far = 1000f;
        private bool _ortho;
        private Matrix4x4 _proj;

        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public Color backgroundColor { get; set; } = Color.black;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.SolidColor;

        public bool orthographic { get => _ortho; set => _ortho = value; }
        public float orthographicSize { get => _orthoSize; set => _orthoSize = value; }
        public float fieldOfView { get => _fov; set => _fov = value; }
        public float nearClipPlane { get => _near; set => _near = value; }
        public float farClipPlane { get => _far; set => _far = value; }
        /// <summary>
        /// Falls back to 1.5 while the screen height is zero, which avoids a division by zero.
        /// </summary>
        public float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1.5f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        /// <summary>投影矩阵：未赋值时由透视参数合成；赋值时反推 FOV 与近裁。</summary>
        public Matrix4x4 projectionMatrix
        {
            get
            {
                var m = _proj;
                // An m11 of zero marks a matrix that was never assigned: the stored default is
                // all zeros, so synthesis runs until a matrix is assigned.
                if (m.m11 == 0) // 未赋值 → 由透视参数合成
                {
                    // For example, fieldOfView 60 gives m11 = 1/tan(30°) ≈ 1.732, and with aspect
                    // 1.5, m00 ≈ 1.155. The depth terms are fixed constants and do not come from
                    // the clip planes.
                    m.m11 = 1f / Mathf.Tan(_fov * 0.5f * Mathf.Deg2Rad);
                    m.m00 = m.m11 / aspect; m.m22 = -1f; m.m23 = -0.02f; m.m32 = -1f;
                }
                return m;
            }
            set
            {
                _proj = value;
                // A matrix with m11 of zero is stored but leaves the fields untouched, so the
                // getter keeps synthesizing from them.
                if (value.m11 != 0) // 按透视矩阵反推参数
                {
                    _ortho = false;
                    // Inverts the getter, so an m11 of about 1.732 gives back 60 degrees.
                    _fov = 2f * Mathf.Atan(1f / value.m11) * Mathf.Rad2Deg;
                    // The near plane is recovered only when both checks pass and is then floored
                    // at 0.01. The far plane is never changed here.
                    if (value.m22 != 1f && value.m23 != 0f) _near = Math.Max(0.01f, value.m23 / (value.m22 - 1f));
                }
            }
        }

        internal void Setup(bool ortho, float orthoSize, float fov, float near, float far,
            float depthV, int clear, int mask, Color bg)
        {
            _ortho = ortho; _orthoSize = orthoSize; _fov = fov; _near = near; _far = far;
            // Clear flag values below 1 are raised to 1.
            depth = depthV; clearFlags = (CameraClearFlags)Math.Max(1, clear); cullingMask = mask; backgroundColor = bg;
        }

        internal override Component CloneComponent()
        {
            var c = new Camera();
            c.Setup(_ortho, _orthoSize, _fov, _near, _far, depth, (int)clearFlags, cullingMask, backgroundColor);
            // Copying the raw matrix keeps an assigned projection on the clone.
            c._proj = _proj;
            return c;
        }

        /// <summary>
        /// Registration and unregistration are skipped when no runtime instance exists.
        /// </summary>
        internal override void OnEnterScene() => UnityRuntime.Instance?.RegisterCamera(this);
        internal override void OnDestroyed() => UnityRuntime.Instance?.UnregisterCamera(this);

        /// <summary>将 Unity 状态同步到 Godot 摄像机。</summary>
        internal void Sync()
        {
            if (gd == null) return;
            var t = transform.localToWorldMatrix.ToGodot();
            // Orthonormalizing removes scale and shear from the owner's transform, so they don't
            // distort the Godot camera.
            t.Basis = t.Basis.Orthonormalized();
            float near = _near;
            // In the near shift below, near 0.02 moves the camera 0.98 along +Z, which is backward
            // because Godot cameras look down -Z. Near becomes 1 and far becomes far + 0.98, so
            // both planes stay at the same world positions.
            if (_ortho)
            {
                gd.Projection = Godot.Camera3D.ProjectionType.Orthogonal;
                // Godot's Size spans the full view height, while orthographicSize is half of it.
                gd.Size = Math.Max(0.01f, _orthoSize * 2f);
                // 近裁过小（≤0.05）时沿 Z 移动相机并将近裁设为 1，远裁同步加长
                if (near <= 0.05f) { var shift = 1f - near; t.Origin += t.Basis.Z * shift; near = 1f; gd.Far = _far + shift; }
                else gd.Far = _far;
            }
            else
            {
                gd.Projection = Godot.Camera3D.ProjectionType.Perspective;
                gd.Fov = _fov;
                // Perspective far is raised to at least 100000 whatever farClipPlane is.
                gd.Far = Math.Max(_far, 100000f);
            }
            gd.Near = Math.Max(0.01f, near);
            // Fixing the height makes Fov and Size vertical, matching fieldOfView and
            // orthographicSize.
            gd.KeepAspect = Godot.Camera3D.KeepAspectEnum.Height;
            gd.CullMask = UnityLayers.CullingMaskToGodot(cullingMask);
            gd.GlobalTransform = t;
        }

        /// <summary>
        /// 世界坐标 → 屏幕；与 Unity 一样 z 返回**到相机平面的前向距离**。
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            // Returns zero without a camera node inside the scene tree.
            if (gd == null || !gd.IsInsideTree()) return Vector3.zero;
            // Syncing first makes the projection use the current transform and settings.
            Sync();
            // Z is negated into Godot coordinates, and ScreenToWorldPoint negates it back.
            var gp = new GdVector3(p.x, p.y, -p.z);
            var s = gd.UnprojectPosition(gp);
            // Camera-space Z is negative in front of a Godot camera, so a point 5 units ahead
            // gives 5 and a point behind gives a negative value.
            float camDist = -(gd.GlobalTransform.AffineInverse() * gp).Z;
            // Viewport Y grows downward, so it is flipped against the screen height.
            return new Vector3(s.X, Screen.height - s.Y, camDist);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            if (gd == null || !gd.IsInsideTree()) return Vector3.zero;
            Sync();
            // p.z is used as the depth along the view, and the y flip is undone before projecting.
            var w = gd.ProjectPosition(new GdVector2(p.x, Screen.height - p.y), p.z);
            return new Vector3(w.X, w.Y, -w.Z);
        }

        /// <summary>
        /// Null when no runtime instance exists.
        /// </summary>
        public static Camera? main => UnityRuntime.Instance?.MainCamera;
    }

    // ===== 资源 =====
    public class TextAsset : Object
    {
        public string text { get; internal set; } = string.Empty;
        /// <summary>
        /// Encodes the text again on each access and returns a new array every time.
        /// </summary>
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
    }

    public static class Resources
    {
        public static Object? Load(string path) => UnityResources.Load(path, null);
        public static Object? Load(string path, System.Type type) => UnityResources.Load(path, type);
        /// <summary>
        /// Yields null when the loaded object is not a T.
        /// </summary>
        public static T? Load<T>(string path) where T : Object => UnityResources.Load(path, typeof(T)) as T;
        /// <summary>
        /// Both unload methods have empty bodies and have no effect.
        /// </summary>
        public static void UnloadUnusedAssets() { }
        public static void UnloadAsset(Object o) { }
    }
}
