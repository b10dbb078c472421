using System;
using System.Collections.Generic;
using Godot;

namespace ZG;

/// <summary>Vertex data with one triangle list per submesh.</summary>
public class Mesh : Object
{
    internal Vector3[] _vertices = Array.Empty<Vector3>();
    internal Vector2[] _uv = Array.Empty<Vector2>();
    internal Vector2[] _uv2 = Array.Empty<Vector2>();
    internal Color[] _colors = Array.Empty<Color>();
    internal List<int[]> _submeshes = new() { Array.Empty<int>() };
    internal Matrix4x4[] _bindposes = Array.Empty<Matrix4x4>();
    internal BoneWeight[] _boneWeights = Array.Empty<BoneWeight>();
    internal bool _changed;

    /// <summary>A copy; the mesh changes only when an array is assigned back, as in Unity.</summary>
    public Vector3[] vertices { get => (Vector3[])_vertices.Clone(); set { _vertices = (Vector3[])value.Clone(); _changed = true; } }
    public Vector2[] uv { get => (Vector2[])_uv.Clone(); set { _uv = (Vector2[])value.Clone(); _changed = true; } }

    public Mesh Clone() => new()
    {
        name = name,
        _vertices = (Vector3[])_vertices.Clone(),
        _uv = (Vector2[])_uv.Clone(),
        _uv2 = (Vector2[])_uv2.Clone(),
        _colors = (Color[])_colors.Clone(),
        _submeshes = _submeshes.ConvertAll(s => (int[])s.Clone()),
        _bindposes = (Matrix4x4[])_bindposes.Clone(),
        _boneWeights = (BoneWeight[])_boneWeights.Clone(),
    };

    /// <summary>One Godot surface per submesh, from vertices already in Godot space.</summary>
    internal void BuildGodotMesh(Godot.Vector3[] vertices, ArrayMesh target)
    {
        target.ClearSurfaces();
        var uvs = new Godot.Vector2[vertices.Length];
        for (int i = 0; i < uvs.Length && i < _uv.Length; i++) uvs[i] = new Godot.Vector2(_uv[i].x, 1f - _uv[i].y);
        foreach (var tris in _submeshes)
        {
            if (tris.Length == 0) continue;
            // Unity winds triangles clockwise and Godot counter-clockwise; the Z flip mirrors them,
            // so the order is kept.
            var arrays = new Godot.Collections.Array();
            arrays.Resize((int)Godot.Mesh.ArrayType.Max);
            arrays[(int)Godot.Mesh.ArrayType.Vertex] = vertices;
            arrays[(int)Godot.Mesh.ArrayType.TexUV] = uvs;
            arrays[(int)Godot.Mesh.ArrayType.Index] = tris;
            target.AddSurfaceFromArrays(Godot.Mesh.PrimitiveType.Triangles, arrays);
        }
    }
}
