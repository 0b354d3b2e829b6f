// Stand-in for the game engine's UnityEngine.MeshFilter: holds the mesh of a MeshRenderer (no registry serves the engine).
namespace UnityEngine
{
    public sealed class MeshFilter : Component
    {
        private Mesh _sharedMesh;
        private bool _instanced;

        public Mesh sharedMesh { get { return _sharedMesh; } set { _sharedMesh = value; _instanced = false; } }

        public Mesh mesh
        {
            get
            {
                if (!_instanced && _sharedMesh != null)
                {
                    _sharedMesh = Instantiate(_sharedMesh);
                    _instanced = true;
                }
                return _sharedMesh;
            }
            set { _sharedMesh = value; _instanced = true; }
        }
    }
}
