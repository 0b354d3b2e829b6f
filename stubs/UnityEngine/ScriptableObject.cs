// Stand-in for the game engine's UnityEngine.ScriptableObject: a data asset (no registry serves the engine).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.Enable();
            return so;
        }

        internal void Enable()
        {
            EngineLoop.Message(this, "Awake", null);
            EngineLoop.Message(this, "OnEnable", null);
        }
    }
}
