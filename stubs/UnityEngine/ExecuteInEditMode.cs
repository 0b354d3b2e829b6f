// Stand-in for the game engine's UnityEngine.ExecuteInEditMode (no registry serves the engine).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {

    }
}
