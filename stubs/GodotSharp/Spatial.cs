// Stand-in for the engine: 3D math (Vector3, Basis, Transform3D, Color) and the 3D nodes the game
// builds (Node3D, MeshInstance3D, Label3D, Camera3D). Transforms and the camera projection are
// computed; nothing is drawn. Not the engine's code.
using System;

namespace Godot;

public struct Vector3
{
    public float X;
    public float Y;
    public float Z;

    public Vector3(float x, float y, float z)
    {
        X = x;
        Y = y;
        Z = z;
    }

    public static Vector3 Zero => new(0, 0, 0);

    public float Dot(Vector3 b) => X * b.X + Y * b.Y + Z * b.Z;
    public float Length() => MathF.Sqrt(Dot(this));

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
    public static Vector3 operator *(Vector3 v, float s) => new(v.X * s, v.Y * s, v.Z * s);
    public static Vector3 operator /(Vector3 v, float s) => new(v.X / s, v.Y / s, v.Z / s);
}

/// <summary>A 3x3 matrix given by its columns X, Y, Z.</summary>
public struct Basis
{
    public Vector3 X;
    public Vector3 Y;
    public Vector3 Z;

    public Basis(Vector3 column0, Vector3 column1, Vector3 column2)
    {
        X = column0;
        Y = column1;
        Z = column2;
    }

    public static Basis Identity => new(new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 1));

    public float Determinant() =>
        X.X * (Y.Y * Z.Z - Z.Y * Y.Z) - Y.X * (X.Y * Z.Z - Z.Y * X.Z) + Z.X * (X.Y * Y.Z - Y.Y * X.Z);

    /// <summary>Gram-Schmidt on the columns.</summary>
    public Basis Orthonormalized()
    {
        var x = X / X.Length();
        var y = Y - x * x.Dot(Y);
        y /= y.Length();
        var z = Z - x * x.Dot(Z) - y * y.Dot(Z);
        z /= z.Length();
        return new Basis(x, y, z);
    }

    public Basis Inverse()
    {
        float det = Determinant();
        // A zero determinant gives infinite or NaN entries here; GodotSharp's Basis.Inverse throws
        // InvalidOperationException for it.
        float invDet = 1f / det;
        // Rows of the inverse are the cross products of the columns.
        Vector3 r0 = Cross(Y, Z) * invDet, r1 = Cross(Z, X) * invDet, r2 = Cross(X, Y) * invDet;
        return new Basis(new Vector3(r0.X, r1.X, r2.X), new Vector3(r0.Y, r1.Y, r2.Y), new Vector3(r0.Z, r1.Z, r2.Z));
    }

    private static Vector3 Cross(Vector3 a, Vector3 b) =>
        new(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);

    public static Vector3 operator *(Basis b, Vector3 v) => b.X * v.X + b.Y * v.Y + b.Z * v.Z;
    public static Basis operator *(Basis a, Basis b) => new(a * b.X, a * b.Y, a * b.Z);
}

public struct Transform3D
{
    public Basis Basis;
    public Vector3 Origin;

    public Transform3D(Basis basis, Vector3 origin)
    {
        Basis = basis;
        Origin = origin;
    }

    public static Transform3D Identity => new(Basis.Identity, Vector3.Zero);

    public Transform3D AffineInverse()
    {
        var inv = Basis.Inverse();
        return new Transform3D(inv, inv * (Vector3.Zero - Origin));
    }

    public static Transform3D operator *(Transform3D a, Transform3D b) => new(a.Basis * b.Basis, a * b.Origin);
    public static Vector3 operator *(Transform3D t, Vector3 v) => t.Basis * v + t.Origin;
}

public struct Color
{
    public float R;
    public float G;
    public float B;
    public float A;

    public Color(float r, float g, float b, float a = 1f)
    {
        R = r;
        G = g;
        B = b;
        A = a;
    }
}

public enum HorizontalAlignment : long
{
    Left = 0,
    Center = 1,
    Right = 2,
}

public enum VerticalAlignment : long
{
    Top = 0,
    Center = 1,
    Bottom = 2,
}

public partial class Node3D : Node
{
    private Transform3D _transform = Transform3D.Identity;

    public bool Visible { get; set; } = true;

    /// <summary>Relative to the nearest Node3D above it.</summary>
    public Transform3D Transform
    {
        get => _transform;
        set => _transform = value;
    }

    public Transform3D GlobalTransform
    {
        get => ParentSpatial() is { } p ? p.GlobalTransform * _transform : _transform;
        set => _transform = ParentSpatial() is { } p ? p.GlobalTransform.AffineInverse() * value : value;
    }

    private Node3D? ParentSpatial()
    {
        // Skips parents that are not Node3D; in the engine only a direct Node3D parent passes its
        // transform on, so a plain Node in between makes the child's global transform its local
        // one.
        for (var n = GetParent(); n is not null; n = n.GetParent())
            if (n is Node3D s) return s;
        return null;
    }
}

public partial class VisualInstance3D : Node3D
{
    public uint Layers { get; set; } = 1;
}

public partial class GeometryInstance3D : VisualInstance3D
{
    public Material? MaterialOverride { get; set; }
}

public partial class MeshInstance3D : GeometryInstance3D
{
    public Mesh? Mesh { get; set; }
}

public partial class Material : Resource
{
}

public partial class BaseMaterial3D : Material
{
    public enum BillboardModeEnum : long
    {
        Disabled = 0,
    }

    public enum TextureFilterEnum : long
    {
        Linear = 1,
    }
}

public partial class StandardMaterial3D : BaseMaterial3D
{
    public Color AlbedoColor { get; set; } = new(1, 1, 1);
    public Texture2D? AlbedoTexture { get; set; }
    public Vector3 Uv1Scale { get; set; } = new(1, 1, 1);
    public Vector3 Uv1Offset { get; set; }
}

public partial class Mesh : Resource
{
    public enum ArrayType : long
    {
        Vertex = 0,
        TexUV = 4,
        Index = 12,
        Max = 13,
    }

    public enum PrimitiveType : long
    {
        Triangles = 3,
    }

    public virtual int GetSurfaceCount() => 0;
}

public partial class ArrayMesh : Mesh
{
    private readonly System.Collections.Generic.List<Godot.Collections.Array> _surfaces = new();

    public override int GetSurfaceCount() => _surfaces.Count;

    public void ClearSurfaces() => _surfaces.Clear();

    public void AddSurfaceFromArrays(PrimitiveType primitive, Godot.Collections.Array arrays) => _surfaces.Add(arrays);
}

public partial class Font : Resource
{
}

public partial class FontFile : Font
{
    public int FixedSize { get; set; }
}

public partial class Label3D : GeometryInstance3D
{
    public enum AlphaCutMode : long
    {
        Disabled = 0,
    }

    public string Text { get; set; } = string.Empty;
    public Font? Font { get; set; }
    public int FontSize { get; set; } = 32;
    public float PixelSize { get; set; } = 0.005f;
    public float LineSpacing { get; set; }
    public Color Modulate { get; set; } = new(1, 1, 1);
    public int RenderPriority { get; set; }
    public int OutlineSize { get; set; } = 12;
    public bool NoDepthTest { get; set; }
    public bool Shaded { get; set; }
    public bool DoubleSided { get; set; } = true;
    public BaseMaterial3D.BillboardModeEnum Billboard { get; set; }
    public AlphaCutMode AlphaCut { get; set; }
    public BaseMaterial3D.TextureFilterEnum TextureFilter { get; set; }
    public HorizontalAlignment HorizontalAlignment { get; set; } = HorizontalAlignment.Center;
    public VerticalAlignment VerticalAlignment { get; set; } = VerticalAlignment.Center;
}

public partial class Camera3D : Node3D
{
    public enum ProjectionType : long
    {
        Perspective = 0,
        Orthogonal = 1,
    }

    public enum KeepAspectEnum : long
    {
        Height = 1,
    }

    public ProjectionType Projection { get; set; }
    public KeepAspectEnum KeepAspect { get; set; } = KeepAspectEnum.Height;
    public float Fov { get; set; } = 75f;
    public float Size { get; set; } = 1f;
    public float Near { get; set; } = 0.05f;
    public float Far { get; set; } = 4000f;
    public uint CullMask { get; set; } = 0xFFFFF;

    /// <summary>Half the view's width and height at one unit in front (perspective) or in units (orthogonal).</summary>
    private (float w, float h, Vector2 size) Extents()
    {
        Vector2 size = GetViewport().GetVisibleRect().Size;
        float aspect = size.X / size.Y;
        float half = Projection == ProjectionType.Orthogonal ? Size / 2f : MathF.Tan(Fov * MathF.PI / 360f);
        return KeepAspect == KeepAspectEnum.Height ? (half * aspect, half, size) : (half, half / aspect, size);
    }

    public Vector2 UnprojectPosition(Vector3 worldPoint)
    {
        var c = GlobalTransform.AffineInverse() * worldPoint;
        var (w, h, size) = Extents();
        float depth = Projection == ProjectionType.Orthogonal ? 1f : -c.Z;
        float nx = c.X / depth / w, ny = c.Y / depth / h;
        return new Vector2((nx + 1f) / 2f * size.X, (1f - ny) / 2f * size.Y);
    }

    public Vector3 ProjectPosition(Vector2 screenPoint, float zDepth)
    {
        var (w, h, size) = Extents();
        float nx = screenPoint.X / size.X * 2f - 1f, ny = 1f - screenPoint.Y / size.Y * 2f;
        float scale = Projection == ProjectionType.Orthogonal ? 1f : zDepth;
        return GlobalTransform * new Vector3(nx * w * scale, ny * h * scale, -zDepth);
    }
}
