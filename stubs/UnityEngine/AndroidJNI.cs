// Stand-in for the game engine's UnityEngine.AndroidJNI: no Java VM to attach to; calls report success (0) (no registry serves the engine).
namespace UnityEngine
{
    public static class AndroidJNI
    {
        public static int AttachCurrentThread() { return 0; }
        public static int DetachCurrentThread() { return 0; }
    }
}
