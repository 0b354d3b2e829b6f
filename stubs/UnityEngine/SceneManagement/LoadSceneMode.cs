// Stand-in for the game engine's UnityEngine.SceneManagement.LoadSceneMode (no registry serves the engine).
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
}
