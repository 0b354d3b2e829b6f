// Stand-in for the game engine's UnityEngine.AnimatorControllerParameter (no registry serves the engine).
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type = AnimatorControllerParameterType.Float;
        public float defaultFloat;
        public int defaultInt;
        public bool defaultBool;

        public int nameHash { get { return Animator.StringToHash(name); } }
    }
}
