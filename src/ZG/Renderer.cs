using System.Collections.Generic;
using Godot;

namespace ZG;

/// <summary>
/// Base of the renderers: the materials, the enabled flag and the Godot node that stands for what
/// is drawn.
/// </summary>
public class Renderer : Component
{
    internal List<Material?> _materials = new();
    private bool _ownsMaterial;
    private bool _enabled = true;
    internal Node3D? visual;

    public bool enabled
    {
        get => _enabled;
        set
        {
            _enabled = value;
            if (visual != null) visual.Visible = value;
        }
    }

    /// <summary>The first material, copied once so that changes stay on this renderer, as Unity does.</summary>
    public Material? material
    {
        get
        {
            if (!_ownsMaterial && _materials.Count > 0 && _materials[0] != null)
            {
                _materials[0] = new Material(_materials[0]!);
                _ownsMaterial = true;
            }
            return _materials.Count > 0 ? _materials[0] : null;
        }
    }

    internal void InitMaterials(IEnumerable<Material?> materials) => _materials = new List<Material?>(materials);

    internal void CopyRendererState(Renderer copy)
    {
        copy._materials = new List<Material?>(_materials);
        copy._enabled = _enabled;
    }

    internal virtual void RenderUpdate()
    {
    }

    internal void CreateMeshVisual()
    {
        visual = new MeshInstance3D();
        transform.node.AddChild(visual);
        OnLayerChanged();
    }

    internal void ApplyMaterials()
    {
        if (visual is GeometryInstance3D g) g.MaterialOverride = _materials.Count > 0 ? _materials[0]?.gd : null;
    }

    internal override void OnLayerChanged()
    {
        if (visual is VisualInstance3D v) v.Layers = UnityLayers.ToGodotMask(gameObject.layer);
    }
}
