// Stand-in for the game engine's UnityEngine.Mesh: keeps its vertex data; CombineMeshes really concatenates and
// transforms (no registry serves the engine).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private Vector3[] _normals = new Vector3[0];
        private Vector4[] _tangents = new Vector4[0];
        private Vector2[] _uv = new Vector2[0];
        private Vector2[] _uv2 = new Vector2[0];
        private Color[] _colors = new Color[0];
        private BoneWeight[] _boneWeights = new BoneWeight[0];
        private Matrix4x4[] _bindposes = new Matrix4x4[0];
        private List<int[]> _subMeshes = new List<int[]> { new int[0] };

        public Mesh() { }

        public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = Copy(value); } }
        public Vector3[] normals { get { return (Vector3[])_normals.Clone(); } set { _normals = Copy(value); } }
        public Vector4[] tangents { get { return (Vector4[])_tangents.Clone(); } set { _tangents = Copy(value); } }
        public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = Copy(value); } }
        public Vector2[] uv2 { get { return (Vector2[])_uv2.Clone(); } set { _uv2 = Copy(value); } }
        public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = Copy(value); } }

        public Color32[] colors32
        {
            get { return _colors.Select(c => (Color32)c).ToArray(); }
            set { _colors = (value ?? new Color32[0]).Select(c => (Color)c).ToArray(); }
        }

        public BoneWeight[] boneWeights { get { return (BoneWeight[])_boneWeights.Clone(); } set { _boneWeights = Copy(value); } }
        public Matrix4x4[] bindposes { get { return (Matrix4x4[])_bindposes.Clone(); } set { _bindposes = Copy(value); } }
        public int vertexCount { get { return _vertices.Length; } }
        public Bounds bounds { get; set; }

        public int[] triangles
        {
            get { return _subMeshes.SelectMany(s => s).ToArray(); }
            set
            {
                // Indices are stored without checking them against vertexCount, unlike Unity,
                // which reports an error and rejects triangles that point past the vertex array.
                _subMeshes = new List<int[]> { Copy(value) };
            }
        }

        public int subMeshCount
        {
            get { return _subMeshes.Count; }
            set
            {
                while (_subMeshes.Count < value) _subMeshes.Add(new int[0]);
                if (_subMeshes.Count > value) _subMeshes.RemoveRange(value, _subMeshes.Count - value);
            }
        }

        private static T[] Copy<T>(T[] value) { return value == null ? new T[0] : (T[])value.Clone(); }

        public int[] GetTriangles(int submesh) { return (int[])_subMeshes[submesh].Clone(); }

        public void SetTriangles(int[] triangles, int submesh)
        {
            // A submesh index at or past subMeshCount grows the list here, unlike Unity, which
            // reports an out-of-bounds submesh index and leaves the mesh unchanged.
            if (submesh >= _subMeshes.Count) subMeshCount = submesh + 1;
            _subMeshes[submesh] = Copy(triangles);
        }

        public void SetTriangles(List<int> triangles, int submesh) { SetTriangles(triangles.ToArray(), submesh); }

        public void Clear() { Clear(true); }

        public void Clear(bool keepVertexLayout)
        {
            _vertices = new Vector3[0];
            _normals = new Vector3[0];
            _tangents = new Vector4[0];
            _uv = new Vector2[0];
            _uv2 = new Vector2[0];
            _colors = new Color[0];
            _boneWeights = new BoneWeight[0];
            _subMeshes = new List<int[]> { new int[0] };
            bounds = default(Bounds);
        }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0) { bounds = default(Bounds); return; }
            var b = new Bounds(_vertices[0], Vector3.zero);
            foreach (var v in _vertices) b.Encapsulate(v);
            bounds = b;
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[_vertices.Length];
            foreach (var sub in _subMeshes)
                for (int i = 0; i + 2 < sub.Length; i += 3)
                {
                    var face = Vector3.Cross(_vertices[sub[i + 1]] - _vertices[sub[i]], _vertices[sub[i + 2]] - _vertices[sub[i]]);
                    n[sub[i]] += face;
                    n[sub[i + 1]] += face;
                    n[sub[i + 2]] += face;
                }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            _normals = n;
        }

        /// <summary>
        /// Empty in this stub, so the mesh stays readable even when markNoLongerReadable is true,
        /// unlike Unity, which then frees the CPU-side copy of the mesh data.
        /// </summary>
        public void UploadMeshData(bool markNoLongerReadable) { }

        public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { CombineMeshes(combine, mergeSubMeshes, true); }

        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            var verts = new List<Vector3>();
            var norms = new List<Vector3>();
            var tans = new List<Vector4>();
            var uvs = new List<Vector2>();
            var uvs2 = new List<Vector2>();
            var cols = new List<Color>();
            var weights = new List<BoneWeight>();
            var subs = new List<int[]>();
            bool anyNormals = combine.Any(c => c.mesh != null && c.mesh._normals.Length > 0);
            bool anyTangents = combine.Any(c => c.mesh != null && c.mesh._tangents.Length > 0);
            bool anyUv = combine.Any(c => c.mesh != null && c.mesh._uv.Length > 0);
            bool anyUv2 = combine.Any(c => c.mesh != null && c.mesh._uv2.Length > 0);
            bool anyColors = combine.Any(c => c.mesh != null && c.mesh._colors.Length > 0);
            bool anyWeights = combine.Any(c => c.mesh != null && c.mesh._boneWeights.Length > 0);
            foreach (var ci in combine)
            {
                var m = ci.mesh;
                if (m == null) continue;
                int offset = verts.Count;
                int n = m._vertices.Length;
                var matrix = useMatrices ? ci.transform : Matrix4x4.identity;
                var normalMatrix = matrix.inverse.transpose;
                foreach (var v in m._vertices) verts.Add(matrix.MultiplyPoint3x4(v));
                if (anyNormals) for (int i = 0; i < n; i++) norms.Add(i < m._normals.Length ? normalMatrix.MultiplyVector(m._normals[i]).normalized : Vector3.zero);
                if (anyTangents)
                    for (int i = 0; i < n; i++)
                    {
                        var t = i < m._tangents.Length ? m._tangents[i] : Vector4.zero;
                        var d = matrix.MultiplyVector(new Vector3(t.x, t.y, t.z)).normalized;
                        tans.Add(new Vector4(d.x, d.y, d.z, t.w));
                    }
                if (anyUv) for (int i = 0; i < n; i++) uvs.Add(i < m._uv.Length ? m._uv[i] : Vector2.zero);
                if (anyUv2) for (int i = 0; i < n; i++) uvs2.Add(i < m._uv2.Length ? m._uv2[i] : Vector2.zero);
                if (anyColors) for (int i = 0; i < n; i++) cols.Add(i < m._colors.Length ? m._colors[i] : Color.white);
                if (anyWeights) for (int i = 0; i < n; i++) weights.Add(i < m._boneWeights.Length ? m._boneWeights[i] : default(BoneWeight));
                var sub = m._subMeshes[Mathf.Clamp(ci.subMeshIndex, 0, m._subMeshes.Count - 1)];
                subs.Add(sub.Select(i => i + offset).ToArray());
            }
            _vertices = verts.ToArray();
            _normals = norms.ToArray();
            _tangents = tans.ToArray();
            _uv = uvs.ToArray();
            _uv2 = uvs2.ToArray();
            _colors = cols.ToArray();
            _boneWeights = weights.ToArray();
            _subMeshes = mergeSubMeshes ? new List<int[]> { subs.SelectMany(s => s).ToArray() } : subs;
            if (_subMeshes.Count == 0) _subMeshes.Add(new int[0]);
            RecalculateBounds();
        }
    }
}
