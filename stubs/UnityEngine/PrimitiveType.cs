// Stand-in for the game engine's UnityEngine.PrimitiveType (no registry serves the engine).
namespace UnityEngine
{
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}
