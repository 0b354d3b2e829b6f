// Stand-in for the game engine's UnityEngine.RuntimeAnimatorController (no registry serves the engine): read from
// <path>.json: {"parameters": [{"name", "type": "Float|Int|Bool|Trigger", "defaultFloat"...}], "layers": ["Base Layer"...],
// "defaultState": "Idle", "states": [{"name", "length", "loop", "condition", "endEvent"}], "behaviours": [see AnimatorStateBehaviour]}.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        [Serializable]
        public sealed class State
        {
            public string name;
            public float length = 1f;
            public bool loop = true;
            /// <summary>A bool parameter: the layer goes to this state once it holds (a transition from any state).</summary>
            public string condition;
            /// <summary>The method the clip's animation event at its end calls on the animator's object (SendMessage).</summary>
            public string endEvent;
        }

        public List<AnimatorControllerParameter> parameters = new List<AnimatorControllerParameter>();
        public List<string> layers = new List<string> { "Base Layer" };
        public string defaultState;
        public List<State> states = new List<State>();
        public List<AnimatorStateBehaviour> behaviours = new List<AnimatorStateBehaviour>();
    }
}
