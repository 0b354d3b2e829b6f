// Stand-in for the game engine's animator controller data (no registry serves the engine): one StateMachineBehaviour
// of a state, as a RuntimeAnimatorController resource lists it: {"state": "Run", "layer": 0, "type": "Full.Type.Name",
// "values": {<its serialized fields>}}.
using System;

namespace UnityEngine
{
    [Serializable]
    public sealed class AnimatorStateBehaviour
    {
        public string state;
        public int layer;
        public string type;
        public string values;
    }
}
