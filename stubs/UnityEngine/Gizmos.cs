// Stand-in for the game engine's UnityEngine.Gizmos: editor drawing, which has nowhere to draw here (no registry serves the engine).
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        internal static int DrawCalls;

        public static void DrawWireSphere(Vector3 center, float radius) { DrawCalls++; }
        public static void DrawWireCube(Vector3 center, Vector3 size) { DrawCalls++; }
        public static void DrawCube(Vector3 center, Vector3 size) { DrawCalls++; }
    }
}
