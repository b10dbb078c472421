namespace ZG;

/// <summary>Holds the mesh that the object's MeshRenderer draws.</summary>
public class MeshFilter : Component
{
    private bool _ownsMesh;

    public Mesh? sharedMesh { get; set; }

    /// <summary>The mesh, copied on first use so that changes stay on this object, as Unity does.</summary>
    public Mesh? mesh
    {
        get
        {
            if (!_ownsMesh && sharedMesh != null)
            {
                sharedMesh = sharedMesh.Clone();
                _ownsMesh = true;
            }
            return sharedMesh;
        }
        set
        {
            sharedMesh = value;
            _ownsMesh = true;
        }
    }

    internal override Component CloneComponent() => new MeshFilter { sharedMesh = sharedMesh };
}
