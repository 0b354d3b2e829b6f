// Stand-in for the game engine's UnityEngine.Networking.UnityWebRequestAsyncOperation (no registry serves the engine).
namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }
}
