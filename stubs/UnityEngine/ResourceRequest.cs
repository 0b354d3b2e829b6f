// Stand-in for the game engine's UnityEngine.ResourceRequest: the result of Resources.LoadAsync (no registry serves the engine).
namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        private readonly Object _asset;

        internal ResourceRequest(Object asset) { _asset = asset; }

        public Object asset { get { return _asset; } }
    }
}
