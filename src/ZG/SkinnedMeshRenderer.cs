/*
 * Deforms a shared mesh on the CPU each render update and uploads the result to a Godot ArrayMesh.
 * Bind poses are converted to Godot transforms once per mesh and cached. Each update rebuilds
 * every bone's skin matrix relative to this renderer's node and blends each vertex from up to four
 * weighted bones.
 */
using System;
using System.Collections.Generic;

namespace ZG
{
    public class SkinnedMeshRenderer : Renderer
    {
        internal Mesh _shared;

        public Mesh sharedMesh
        {
            get { return _shared; }
            set { _shared = value; }
        }

        public bool updateWhenOffscreen { get; set; } = true;

        internal Transform[] _bones = Array.Empty<Transform>();
        public Transform[] bones
        {
            get { return _bones; }
            set { _bones = value; }
        }

        Godot.ArrayMesh _gdMesh;
        Godot.Vector3[] _buffer;
        Godot.Transform3D[] _bindG;
        /// <summary>
        /// Mesh whose bind poses are cached in _bindG, compared by reference.
        /// </summary>
        Mesh _bindFor;
        int _surfaceCount = -1;

        internal override Component CloneComponent()
        {
            var skr = new SkinnedMeshRenderer();
            skr._shared = _shared;
            // Shares the source's bone array until RemapAfterClone replaces it.
            skr._bones = _bones;
            CopyRendererState(skr);
            return skr;
        }

        internal override void RemapAfterClone(Component original, Dictionary<GameObject, GameObject> goMap, Dictionary<Component, Component> compMap)
        {
            var src = (SkinnedMeshRenderer)original;
            // A new array stops the clone sharing the original's, and bones missing from compMap
            // keep pointing at the original transform.
            _bones = new Transform[src._bones.Length];
            for (int i = 0; i < _bones.Length; i++)
            {
                Transform t = src._bones[i];
                _bones[i] = (t != null && compMap.TryGetValue(t, out var c)) ? (Transform)c : t;
            }
        }

        internal override void RenderUpdate()
        {
            var mesh = _shared;
            if (mesh == null || mesh._vertices.Length == 0) return;

            if (visual == null)
            {
                CreateMeshVisual();
                _gdMesh = new Godot.ArrayMesh();
                ((Godot.MeshInstance3D)visual).Mesh = _gdMesh;
            }
            // Visibility is set before the activity check so that a disabled renderer hides its
            // visual.
            visual.Visible = enabled;
            if (!enabled || !gameObject.activeInHierarchy) return;

            if (_bindFor != mesh)
            {
                _bindFor = mesh;
                Matrix4x4[] binds = mesh._bindposes;
                _bindG = new Godot.Transform3D[binds.Length];
                for (int i = 0; i < binds.Length; i++)
                {
                    Matrix4x4 m = binds[i];
                    // Columns and origin are copied with their Z row negated, matching the Z flip
                    // applied to unskinned vertices.
                    var basis = new Godot.Basis(
                        new Godot.Vector3(m.m00, m.m10, -m.m20),
                        new Godot.Vector3(m.m01, m.m11, -m.m21),
                        new Godot.Vector3(m.m02, m.m12, -m.m22));
                    _bindG[i] = new Godot.Transform3D(basis,
                        new Godot.Vector3(m.m03, m.m13, -m.m23));
                }
            }

            int n = mesh._vertices.Length;
            if (_buffer == null || _buffer.Length != n)
                _buffer = new Godot.Vector3[n];

            // Each skin matrix is the inverse of the root's global transform, times the bone's
            // global transform, times the bind pose, giving positions in this renderer's local
            // space.
            Godot.Transform3D invRoot = transform.node.GlobalTransform.AffineInverse();
            var skin = new Godot.Transform3D[_bones.Length];
            for (int i = 0; i < _bones.Length; i++)
            {
                Transform b = _bones[i];
                // Null bones and bones past the bind-pose count use identity instead of failing.
                if (b == null || i >= _bindG.Length)
                    skin[i] = Godot.Transform3D.Identity;
                else
                    skin[i] = (invRoot * b.node.GlobalTransform) * _bindG[i];
            }

            BoneWeight[] weights = mesh._boneWeights;
            Vector3[] src = mesh._vertices;
            // Skinning runs only when the weight count equals the vertex count and at least one
            // bone exists; otherwise each vertex is copied with Z negated.
            bool anim = weights.Length == n && skin.Length > 0;
            for (int vi = 0; vi < n; vi++)
            {
                var p = new Godot.Vector3(src[vi].x, src[vi].y, src[vi].z);
                if (!anim)
                {
                    _buffer[vi] = new Godot.Vector3(p.X, p.Y, -p.Z);
                    continue;
                }
                BoneWeight w = weights[vi];
                Godot.Vector3 sum = Godot.Vector3.Zero;
                float tw = 0f;
                // Only weights above zero whose bone index is in range are added.
                if (w.weight0 > 0f && w.boneIndex0 < skin.Length) { sum += skin[w.boneIndex0] * p * w.weight0; tw += w.weight0; }
                if (w.weight1 > 0f && w.boneIndex1 < skin.Length) { sum += skin[w.boneIndex1] * p * w.weight1; tw += w.weight1; }
                if (w.weight2 > 0f && w.boneIndex2 < skin.Length) { sum += skin[w.boneIndex2] * p * w.weight2; tw += w.weight2; }
                if (w.weight3 > 0f && w.boneIndex3 < skin.Length) { sum += skin[w.boneIndex3] * p * w.weight3; tw += w.weight3; }
                // Dividing by the total renormalizes: with weights 0.5 and 0.25, tw is 0.75, so
                // the result is (0.5a+0.25b)/0.75. With no usable weight, the vertex falls back to
                // its Z-negated rest position.
                _buffer[vi] = tw > 0f ? sum / tw : new Godot.Vector3(p.X, p.Y, -p.Z);
            }

            mesh.BuildGodotMesh(_buffer, _gdMesh);
            if (_gdMesh.GetSurfaceCount() != _surfaceCount)
                _surfaceCount = _gdMesh.GetSurfaceCount();
            ApplyMaterials();
        }
    }
}
