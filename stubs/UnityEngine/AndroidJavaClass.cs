// Stand-in for the game engine's UnityEngine.AndroidJavaClass: no Java VM here; calls return defaults (no registry serves the engine).
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
