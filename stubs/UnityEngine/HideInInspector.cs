// Stand-in for the game engine's UnityEngine.HideInInspector (no registry serves the engine).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {

    }
}
