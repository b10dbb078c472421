/*
 * Keeps a GameObject's local pose and pushes it to its Godot node through Sync on every setter, so
 * the node matches the pose. World position and rotation are computed on each read by walking the
 * parent chain, and world writes are turned into local ones first. SetParentRaw keeps the ZG
 * children list and the Godot node tree in step.
 */
using System.Collections.Generic;
using Godot;

namespace ZG;

/// <summary>
/// Position, rotation and scale of a GameObject, in Unity's left-handed space, mirrored onto the
/// Godot Node3D that carries the object (Z negated at the boundary).
/// </summary>
public class Transform : Component
{
    internal readonly Node3D node = new();
    internal readonly List<Transform> children = new();
    private Transform? _parent;
    private Vector3 _localPosition = Vector3.zero;
    private Quaternion _localRotation = Quaternion.identity;
    private Vector3 _localScale = Vector3.one;

    internal Transform(GameObject owner)
    {
        gameObject = owner;
    }

    public Transform? parent => _parent;

    public Transform root => _parent == null ? this : _parent.root;
    public Vector3 localPosition { get => _localPosition; set { _localPosition = value; Sync(); } }
    public Quaternion localRotation { get => _localRotation; set { _localRotation = value; Sync(); } }
    public Vector3 localScale { get => _localScale; set { _localScale = value; Sync(); } }
    public Vector3 localEulerAngles { get => _localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

    public Matrix4x4 localToWorldMatrix
    {
        get
        {
            var local = Matrix4x4.TRS(_localPosition, _localRotation, _localScale);
            // Recurses up to the root, so each read costs one matrix product per ancestor.
            return _parent == null ? local : _parent.localToWorldMatrix * local;
        }
    }

    public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

    public Vector3 position
    {
        get => _parent == null ? _localPosition : _parent.localToWorldMatrix.MultiplyPoint3x4(_localPosition);
        // The point is taken into the parent's space, and the write goes through localPosition so
        // that Sync runs.
        set => localPosition = _parent == null ? value : _parent.worldToLocalMatrix.MultiplyPoint3x4(value);
    }

    public Quaternion rotation
    {
        get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
        // The local rotation is the inverse of the parent's world rotation times the wanted world
        // rotation, which undoes the getter's product.
        set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
    }

    /// <summary>A child by name, or a path of names separated by '/'.</summary>
    public Transform? Find(string path)
    {
        Transform? current = this;
        // Each segment must name a direct child: 'Body/Head' finds Head under Body, and a missing
        // segment yields null.
        foreach (var part in path.Split('/'))
        {
            if (current == null) return null;
            Transform? next = null;
            foreach (var c in current.children)
                if (c.gameObject.name == part) { next = c; break; }
            current = next;
        }
        return current;
    }

    /// <summary>Reparents keeping the local pose; an object joining a parent in the scene enters it.</summary>
    internal void SetParentRaw(Transform newParent)
    {
        // A root object leaves the runtime's root list before it joins a parent.
        if (_parent == null) UnityRuntime.Instance?.RemoveRoot(gameObject);
        _parent?.children.Remove(this);
        // A Godot node can have only one parent, so it is detached before AddChild.
        node.GetParent()?.RemoveChild(node);
        _parent = newParent;
        newParent.children.Add(this);
        newParent.node.AddChild(node);
        // The object enters the scene only when its new parent is already in it.
        if (newParent.gameObject.inScene && !gameObject.inScene) gameObject.EnterScene();
    }

    internal void SetLocalRaw(Vector3 position, Quaternion rotation, Vector3 scale)
    {
        _localPosition = position;
        _localRotation = rotation;
        _localScale = scale;
        // Runs one Sync for all three values instead of one per setter.
        Sync();
    }

    internal void CopyLocalFrom(Transform other) => SetLocalRaw(other._localPosition, other._localRotation, other._localScale);

    private void Sync() => node.Transform = Matrix4x4.TRS(_localPosition, _localRotation, _localScale).ToGodot();
}
