using Godot;

namespace ZG;

/// <summary>Draws the mesh of the object's MeshFilter with its materials.</summary>
public class MeshRenderer : Renderer
{
    private ArrayMesh? _gdMesh;
    private Mesh? _builtFrom;

    internal override Component CloneComponent()
    {
        var copy = new MeshRenderer();
        CopyRendererState(copy);
        return copy;
    }

    internal override void RenderUpdate()
    {
        var mesh = (GetComponent(typeof(MeshFilter)) as MeshFilter)?.sharedMesh;
        if (mesh == null) return;
        if (visual == null)
        {
            CreateMeshVisual();
            _gdMesh = new ArrayMesh();
            ((MeshInstance3D)visual!).Mesh = _gdMesh;
        }
        visual!.Visible = enabled;
        if (_builtFrom != mesh || mesh._changed)
        {
            _builtFrom = mesh;
            mesh._changed = false;
            var verts = new Godot.Vector3[mesh._vertices.Length];
            for (int i = 0; i < verts.Length; i++) verts[i] = new Godot.Vector3(mesh._vertices[i].x, mesh._vertices[i].y, -mesh._vertices[i].z);
            mesh.BuildGodotMesh(verts, _gdMesh!);
        }
        ApplyMaterials();
    }
}
