// Stand-in for the game engine's UnityEngine.Animator: a parameter store and a current state per layer whose
// StateMachineBehaviours are told of enter/update/exit; no pose is computed (no registry serves the engine).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour, IFrameUpdate
    {
        private sealed class Layer
        {
            public int State;
            public float Time;
            public float Weight;
        }

        private RuntimeAnimatorController _controller;
        private readonly Dictionary<int, float> _floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> _ints = new Dictionary<int, int>();
        private readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
        [System.NonSerialized]
        private List<Layer> _layers;

        [System.NonSerialized]
        private List<KeyValuePair<AnimatorStateBehaviour, StateMachineBehaviour>> _behaviours;

        public float speed { get; set; } = 1f;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return _controller; }
            set
            {
                _controller = value;
                _layers = null;
                _behaviours = null;
            }
        }

        /// <summary>
        /// This is FNV-1a over the name's UTF-16 characters, and Unity's hash differs, so ids
        /// precomputed in Unity won't match these.
        /// </summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (var c in name ?? "") h = (h ^ c) * 16777619;
                return h;
            }
        }

        public AnimatorControllerParameter[] parameters
        {
            get { return _controller != null ? _controller.parameters.ToArray() : new AnimatorControllerParameter[0]; }
        }

        private AnimatorControllerParameter Parameter(int hash)
        {
            return _controller?.parameters.FirstOrDefault(p => p.nameHash == hash);
        }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { _floats[id] = value; }
        /// <summary>
        /// dampTime is ignored and the value is set at once, where Unity eases toward it.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { float v; return _floats.TryGetValue(id, out v) ? v : Parameter(id)?.defaultFloat ?? 0f; }

        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { _ints[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { int v; return _ints.TryGetValue(id, out v) ? v : Parameter(id)?.defaultInt ?? 0; }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { _bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { bool v; return _bools.TryGetValue(id, out v) ? v : Parameter(id)?.defaultBool ?? false; }

        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        /// <summary>
        /// A trigger is a plain bool here and stays set after a state change uses it, whereas Unity
        /// clears consumed triggers.
        /// </summary>
        public void SetTrigger(int id) { _bools[id] = true; }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { _bools[id] = false; }

        private List<Layer> Layers
        {
            get
            {
                if (_layers != null) return _layers;
                _layers = new List<Layer>();
                int count = _controller != null ? System.Math.Max(1, _controller.layers.Count) : 1;
                for (int i = 0; i < count; i++)
                    _layers.Add(new Layer { State = i == 0 && _controller?.defaultState != null ? StringToHash(_controller.defaultState) : 0, Weight = i == 0 ? 1f : 0f });
                return _layers;
            }
        }

        private List<KeyValuePair<AnimatorStateBehaviour, StateMachineBehaviour>> Behaviours
        {
            get
            {
                if (_behaviours != null) return _behaviours;
                _behaviours = new List<KeyValuePair<AnimatorStateBehaviour, StateMachineBehaviour>>();
                if (_controller == null) return _behaviours;
                foreach (var b in _controller.behaviours)
                {
                    var type = Resources.TypeByName(b.type);
                    if (type == null || !typeof(StateMachineBehaviour).IsAssignableFrom(type)) continue;
                    var instance = (StateMachineBehaviour)ScriptableObject.CreateInstance(type);
                    if (!string.IsNullOrEmpty(b.values))
                        using (var doc = System.Text.Json.JsonDocument.Parse(b.values)) SerializedData.Fill(instance, doc.RootElement, null);
                    _behaviours.Add(new KeyValuePair<AnimatorStateBehaviour, StateMachineBehaviour>(b, instance));
                }
                return _behaviours;
            }
        }

        public T GetBehaviour<T>() where T : StateMachineBehaviour { return Behaviours.Select(p => p.Value).OfType<T>().FirstOrDefault(); }
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour { return Behaviours.Select(p => p.Value).OfType<T>().ToArray(); }

        public int GetLayerIndex(string layerName) { return _controller != null ? _controller.layers.IndexOf(layerName) : (layerName == "Base Layer" ? 0 : -1); }
        public void SetLayerWeight(int layerIndex, float weight) { if (layerIndex >= 0 && layerIndex < Layers.Count) Layers[layerIndex].Weight = weight; }

        private RuntimeAnimatorController.State StateData(int hash)
        {
            return _controller?.states.FirstOrDefault(s => StringToHash(s.name) == hash);
        }

        private AnimatorStateInfo Info(int layer)
        {
            var l = Layers[layer];
            var data = StateData(l.State);
            float length = data != null && data.length > 0f ? data.length : 1f;
            return new AnimatorStateInfo(l.State, l.Time / length, length, speed, data == null || data.loop);
        }

        public void Play(string stateName) { Play(StringToHash(stateName), -1, 0f); }
        public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime); }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, 0f); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, 0f); }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            // Layer -1 means layer 0, where Unity searches the layers for the state, and an
            // unknown hash is still entered, where Unity warns and stays put.
            int index = layer < 0 ? 0 : layer;
            if (index >= Layers.Count) return;
            var l = Layers[index];
            if (l.State != 0) Notify(index, l.State, (b, i) => b.OnStateExit(this, i, index));
            l.State = stateNameHash;
            var data = StateData(stateNameHash);
            l.Time = (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime) * (data != null && data.length > 0f ? data.length : 1f);
            Notify(index, l.State, (b, i) => b.OnStateEnter(this, i, index));
        }

        /// <summary>
        /// This switches at once with no blend, and the duration is ignored.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) { Play(stateName); }
        public void CrossFade(int stateHashName, float normalizedTransitionDuration) { Play(stateHashName); }
        public void Rebind() { _layers = null; }

        public void Update(float deltaTime)
        {
            for (int i = 0; i < Layers.Count; i++)
            {
                var l = Layers[i];
                // A state is entered when its condition bool is true, with no exit times or
                // blended transitions as in Unity.
                var next = _controller?.states.FirstOrDefault(s => s.condition != null && GetBool(s.condition) && StringToHash(s.name) != l.State);
                if (next != null) Play(StringToHash(next.name), i, 0f);
                var data = StateData(l.State);
                float before = l.Time;
                l.Time += deltaTime * speed;
                // This fires only when time first crosses the length, even for a looping state,
                // whereas Unity fires clip events on each loop.
                if (data != null && data.endEvent != null && before < data.length && l.Time >= data.length) SendMessage(data.endEvent);
                int layer = i;
                Notify(i, l.State, (b, info) => b.OnStateUpdate(this, info, layer));
            }
        }

        private void Notify(int layer, int state, System.Action<StateMachineBehaviour, AnimatorStateInfo> call)
        {
            var info = Info(layer);
            foreach (var p in Behaviours.ToArray())
                if (p.Key.layer == layer && StringToHash(p.Key.state) == state) call(p.Value, info);
        }

        void IFrameUpdate.FrameUpdate()
        {
            if (_controller != null) Update(Time.deltaTime);
        }
    }
}
