// Stand-in for the game engine's UnityEngine.SkinnedMeshRenderer: holds its mesh and bones (no registry serves the engine).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        private Transform[] _bones = new Transform[0];

        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
        public Transform[] bones { get { return (Transform[])_bones.Clone(); } set { _bones = (Transform[])(value ?? new Transform[0]).Clone(); } }
        public bool updateWhenOffscreen { get; set; }
        public Bounds localBounds { get; set; }

        public void BakeMesh(Mesh mesh)
        {
            mesh.Clear();
            if (sharedMesh == null) return;
            mesh.vertices = sharedMesh.vertices;
            mesh.normals = sharedMesh.normals;
            mesh.uv = sharedMesh.uv;
            mesh.colors = sharedMesh.colors;
            mesh.subMeshCount = sharedMesh.subMeshCount;
            for (int i = 0; i < sharedMesh.subMeshCount; i++) mesh.SetTriangles(sharedMesh.GetTriangles(i), i);
            mesh.RecalculateBounds();
        }
    }
}
