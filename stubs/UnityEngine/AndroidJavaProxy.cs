// Stand-in for the game engine's UnityEngine.AndroidJavaProxy: a C# object standing for a Java interface; no Java
// side calls it here (no registry serves the engine).
namespace UnityEngine
{
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
    }
}
