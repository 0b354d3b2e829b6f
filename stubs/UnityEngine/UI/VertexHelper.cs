// Stand-in for the game engine's UnityEngine.UI.VertexHelper: collects a UI graphic's vertices and triangles (no registry serves the engine).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper : IDisposable
    {
        private readonly List<Vector3> _positions = new List<Vector3>();
        private readonly List<Color32> _colors = new List<Color32>();
        private readonly List<Vector2> _uv0 = new List<Vector2>();
        private readonly List<int> _indices = new List<int>();

        public void Clear()
        {
            _positions.Clear();
            _colors.Clear();
            _uv0.Clear();
            _indices.Clear();
        }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            _positions.Add(position);
            _colors.Add(color);
            _uv0.Add(uv0);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            _indices.Add(idx0);
            _indices.Add(idx1);
            _indices.Add(idx2);
        }

        /// <summary>
        /// Unity throws once the vertex count reaches 65000; this stub fills the mesh at any count.
        /// </summary>
        public void FillMesh(Mesh mesh)
        {
            mesh.Clear();
            mesh.vertices = _positions.ToArray();
            mesh.colors32 = _colors.ToArray();
            mesh.uv = _uv0.ToArray();
            mesh.triangles = _indices.ToArray();
            mesh.RecalculateBounds();
        }

        public void Dispose() { Clear(); }
    }
}
