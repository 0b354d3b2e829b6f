// Stand-in for the game engine's UnityEngine.SerializeField (no registry serves the engine).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {

    }
}
