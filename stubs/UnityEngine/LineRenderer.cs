// Stand-in for the game engine's UnityEngine.LineRenderer: keeps its points, widths and colours (no registry serves the engine).
using System;

namespace UnityEngine
{
    public sealed class LineRenderer : Renderer
    {
        /// <summary>
        /// Both default points sit at the origin; Unity's default line runs from (0,0,0) to
        /// (0,0,1).
        /// </summary>
        private Vector3[] _positions = new Vector3[2];

        public int positionCount
        {
            get { return _positions.Length; }
            set { Array.Resize(ref _positions, Math.Max(0, value)); }
        }

        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Gradient colorGradient { get; set; } = new Gradient();

        public void SetVertexCount(int count) { positionCount = count; }

        public void SetPosition(int index, Vector3 position) { _positions[index] = position; }
        public Vector3 GetPosition(int index) { return _positions[index]; }

        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, _positions, Math.Min(positions.Length, _positions.Length));
        }
    }
}
