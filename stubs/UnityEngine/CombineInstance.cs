// Stand-in for the game engine's UnityEngine.CombineInstance: one mesh and its matrix for Mesh.CombineMeshes (no registry serves the engine).
namespace UnityEngine
{
    public struct CombineInstance
    {
        private Matrix4x4? _transform;

        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get { return _transform ?? Matrix4x4.identity; } set { _transform = value; } }
    }
}
