// Stand-in for the game engine's UnityEngine.SkinnedMeshRenderer: holds its mesh and bones (no registry serves the engine).
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        private Transform[] _bones = new Transform[0];

        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
        public Transform[] bones { get { return (Transform[])_bones.Clone(); } set { _bones = (Transform[])(value ?? new Transform[0]).Clone(); } }
    }
}
