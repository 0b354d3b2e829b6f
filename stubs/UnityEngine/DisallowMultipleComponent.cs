// Stand-in for the game engine's UnityEngine.DisallowMultipleComponent (no registry serves the engine).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DisallowMultipleComponent : Attribute
    {

    }
}
