// Stand-in for the game engine's player loop (no registry serves the engine). The host program pumps it.
//
// Host API:
//   EngineLoop.Frame()                      runs one frame: Start (first frame of a script), Update, due Invokes,
//                                           coroutines waiting on null / seconds / async operations, LateUpdate,
//                                           WaitForEndOfFrame coroutines, then objects Destroy()ed this frame
//                                           (OnDisable, OnDestroy). Returns Time.frameCount.
//   EngineLoop.RunFrames(n)                 runs n frames.
//   EngineLoop.RunUntil(done, maxFrames)    runs frames until done() is true (true) or maxFrames ran (false).
//   EngineLoop.FixedStep                    seconds each frame adds to Time (default 1/60). 0 = use the wall clock.
//   EngineLoop.Paced                        when true, Frame() sleeps so frames do not run faster than FixedStep.
//   EngineLoop.QuitRequested                set by Application.Quit(); the host stops pumping.
//   EngineLoop.Quit()                       sends OnApplicationQuit to live scripts and sets QuitRequested.
//   EngineLoop.Broadcast(message, arg)      sends a message (e.g. "OnApplicationPause", true) to live scripts.
//   EngineLoop.Reset()                      destroys every object and sets time back to 0 (for a fresh run).
// Scenes: SceneManager.RegisterScene(name, build) (see SceneManagement/SceneManager.cs).
// Data folders: Application.SetDataPaths(...) (see Application.cs).
// Awake/OnEnable run when a script is added to an active object, when its object becomes active, and
// after a scene's build callback or an Instantiate has finished filling every object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private enum Phase { Idle, Start, Update, Coroutines, LateUpdate, EndOfFrame, Destroy }

        private sealed class Scheduled
        {
            public MonoBehaviour Target;
            public string Method;
            public float Time;
            public float Repeat;
        }

        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<Object> DestroyQueue = new List<Object>();
        private static readonly List<KeyValuePair<Object, float>> DelayedDestroys = new List<KeyValuePair<Object, float>>();
        private static readonly List<Scheduled> Invokes = new List<Scheduled>();
        private static readonly List<KeyValuePair<AsyncOperation, Func<bool>>> Operations = new List<KeyValuePair<AsyncOperation, Func<bool>>>();
        private static readonly List<MonoBehaviour> PendingAwake = new List<MonoBehaviour>();
        private static readonly Dictionary<(Type, string), MethodInfo> MethodCache = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Stopwatch Clock = Stopwatch.StartNew();
        private static int _deferDepth;
        private static Phase _phase = Phase.Idle;
        private static double _lastRealTime;

        public static float FixedStep = 1f / 60f;
        public static bool Paced;
        public static bool QuitRequested;

        internal static float RealTime { get { return (float)Clock.Elapsed.TotalSeconds; } }

        public static int Frame()
        {
            var frameStart = Clock.Elapsed.TotalSeconds;
            // Unity's Time.deltaTime follows the real time between frames; here each frame adds
            // FixedStep unless it is 0, so game time does not depend on how fast frames actually
            // run.
            float step = FixedStep > 0f ? FixedStep : (float)(frameStart - _lastRealTime);
            _lastRealTime = frameStart;
            Time.Advance(step);

            _phase = Phase.Start;
            foreach (var b in Snapshot())
            {
                if (b._started || !b._awoken || !Alive(b) || !b.isActiveAndEnabled) continue;
                b._started = true;
                var r = Message(b, "Start", null) as IEnumerator;
                if (r != null) StartCoroutine(b, r);
            }

            // No FixedUpdate or physics step runs anywhere in this loop, while Unity calls
            // FixedUpdate before Update as many times as its fixed timestep requires.
            _phase = Phase.Update;
            foreach (var b in Snapshot())
                if (b._started && Alive(b) && b.isActiveAndEnabled) Message(b, "Update", null);

            foreach (var go in GameObject.Live.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go._components.ToArray())
                    if (c is IFrameUpdate u && !c._destroyed && (!(c is Behaviour b) || b.enabled)) u.FrameUpdate();
            }

            _phase = Phase.Coroutines;
            RunInvokes();
            RunOperations();
            foreach (var c in Coroutines.ToArray())
                if (!c.Done && !(c.Waiting is WaitForEndOfFrame) && Ready(c)) Resume(c);

            _phase = Phase.LateUpdate;
            foreach (var b in Snapshot())
                if (b._started && Alive(b) && b.isActiveAndEnabled) Message(b, "LateUpdate", null);

            _phase = Phase.EndOfFrame;
            foreach (var c in Coroutines.ToArray())
                if (!c.Done && c.Waiting is WaitForEndOfFrame && c.ReadyFrame <= Time.frameCount) Resume(c);
            Coroutines.RemoveAll(c => c.Done);

            // Destruction here comes after the WaitForEndOfFrame coroutines, while Unity destroys
            // objects before rendering and resumes those coroutines after rendering, so in Unity
            // they no longer find objects destroyed during Update.
            _phase = Phase.Destroy;
            foreach (var d in DelayedDestroys.ToArray())
                if (d.Value <= Time.time) { DelayedDestroys.Remove(d); QueueDestroy(d.Key); }
            while (DestroyQueue.Count > 0)
            {
                var batch = DestroyQueue.ToArray();
                DestroyQueue.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
            _phase = Phase.Idle;

            if (Paced && FixedStep > 0f)
            {
                var left = FixedStep - (Clock.Elapsed.TotalSeconds - frameStart);
                if (left > 0) Thread.Sleep(TimeSpan.FromSeconds(left));
            }
            return Time.frameCount;
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++) Frame();
        }

        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                Frame();
            }
            return done();
        }

        public static void Quit()
        {
            Broadcast("OnApplicationQuit", null);
            QuitRequested = true;
        }

        public static void Broadcast(string message, object arg)
        {
            foreach (var b in Snapshot())
                if (Alive(b) && b._awoken) Message(b, message, arg);
        }

        public static void Reset()
        {
            foreach (var go in GameObject.Live.ToArray())
                if (!go._destroyed && go.transform.parent == null) DestroyNow(go);
            Behaviours.Clear();
            Coroutines.Clear();
            DestroyQueue.Clear();
            DelayedDestroys.Clear();
            Invokes.Clear();
            Operations.Clear();
            PendingAwake.Clear();
            _deferDepth = 0;
            QuitRequested = false;
            Time.ResetClock();
        }

        private static bool Alive(MonoBehaviour b) { return !b._destroyed && b._gameObject != null; }

        private static MonoBehaviour[] Snapshot() { return Behaviours.ToArray(); }

        // ---- lifecycle ----

        internal static void BeginDefer() { _deferDepth++; }

        internal static void EndDefer()
        {
            if (--_deferDepth > 0) return;
            var pending = PendingAwake.ToArray();
            PendingAwake.Clear();
            foreach (var b in pending)
                if (Alive(b) && b._gameObject.activeInHierarchy) Wake(b);
        }

        internal static void ComponentAdded(Component c)
        {
            var b = c as MonoBehaviour;
            if (b == null) return;
            if (!Behaviours.Contains(b)) Behaviours.Add(b);
            if (_deferDepth > 0) { PendingAwake.Add(b); return; }
            if (b._gameObject.activeInHierarchy) Wake(b);
        }

        private static void Wake(MonoBehaviour b)
        {
            if (!b._awoken)
            {
                b._awoken = true;
                Message(b, "Awake", null);
            }
            if (Alive(b) && b.enabled && !b._onEnabled && b._gameObject.activeInHierarchy)
            {
                b._onEnabled = true;
                Message(b, "OnEnable", null);
            }
        }

        private static void Sleep(MonoBehaviour b)
        {
            if (!b._onEnabled) return;
            b._onEnabled = false;
            Message(b, "OnDisable", null);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (var g in Reached(go).ToArray())
            {
                foreach (var b in g._components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!Alive(b)) continue;
                    if (active)
                    {
                        if (!Behaviours.Contains(b)) Behaviours.Add(b);
                        if (_deferDepth > 0) { if (!PendingAwake.Contains(b)) PendingAwake.Add(b); }
                        else Wake(b);
                    }
                    else
                    {
                        Sleep(b);
                        StopCoroutines(b, c => true);
                    }
                }
            }
        }

        // The object and those of its descendants whose own switch is on: they change with it.
        private static IEnumerable<GameObject> Reached(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform._children.ToArray())
                if (child.gameObject.activeSelf)
                    foreach (var g in Reached(child.gameObject)) yield return g;
        }

        internal static void EnabledChanged(Behaviour behaviour, bool enabled)
        {
            var b = behaviour as MonoBehaviour;
            if (b == null || !b._awoken) return;
            if (enabled) Wake(b);
            else Sleep(b);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj._destroyQueued) return;
            obj._destroyQueued = true;
            DestroyQueue.Add(obj);
        }

        internal static void DestroyLater(Object obj, float delay)
        {
            DelayedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                var all = go.Walk(true).ToArray();
                foreach (var g in all)
                    foreach (var b in g._components.OfType<MonoBehaviour>().ToArray())
                        Sleep(b);
                foreach (var g in all)
                {
                    foreach (var c in g._components.ToArray()) Finish(c);
                    g._destroyed = true;
                    GameObject.Live.Remove(g);
                }
                var t = go.transform;
                if (t._parent != null) t._parent._children.Remove(t);
                t._parent = null;
                return;
            }
            var comp = obj as Component;
            if (comp is Transform) { DestroyNow(comp.gameObject); return; }
            if (comp is MonoBehaviour mb) Sleep(mb);
            Finish(obj);
            if (comp != null && comp._gameObject != null) comp._gameObject._components.Remove(comp);
        }

        private static void Finish(Object obj)
        {
            if (obj._destroyed) return;
            var b = obj as MonoBehaviour;
            if (b != null)
            {
                StopCoroutines(b, c => true);
                Invokes.RemoveAll(i => i.Target == b);
                bool awoken = b._awoken;
                Behaviours.Remove(b);
                if (awoken) Message(b, "OnDestroy", null);
            }
            else if (obj is ScriptableObject)
            {
                Message(obj, "OnDisable", null);
                Message(obj, "OnDestroy", null);
            }
            obj._destroyed = true;
            obj.OnDestroyedByEngine();
        }

        // ---- messages ----

        internal static object Message(object target, string method, object arg)
        {
            var m = Find(target.GetType(), method);
            if (m == null) return null;
            try
            {
                var ps = m.GetParameters();
                return m.Invoke(target, ps.Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        private static MethodInfo Find(Type type, string name)
        {
            var key = (type, name);
            MethodInfo found;
            if (MethodCache.TryGetValue(key, out found)) return found;
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
                    if (found == null || m.GetParameters().Length == 0) found = m;
                }
                if (found != null) break;
            }
            MethodCache[key] = found;
            return found;
        }

        // ---- invokes ----

        internal static void Schedule(MonoBehaviour target, string method, float delay, float repeat)
        {
            Invokes.Add(new Scheduled { Target = target, Method = method, Time = Time.time + delay, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            Invokes.RemoveAll(i => i.Target == target && (method == null || i.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return Invokes.Any(i => i.Target == target && i.Method == method);
        }

        private static void RunInvokes()
        {
            foreach (var i in Invokes.ToArray())
            {
                if (i.Time > Time.time || !Invokes.Contains(i)) continue;
                if (i.Repeat > 0f) i.Time += i.Repeat;
                else Invokes.Remove(i);
                if (Alive(i.Target) && i.Target.isActiveAndEnabled) Message(i.Target, i.Method, null);
            }
        }

        // ---- async operations ----

        internal static void Track(AsyncOperation op, Func<bool> ready)
        {
            Operations.Add(new KeyValuePair<AsyncOperation, Func<bool>>(op, ready));
        }

        private static void RunOperations()
        {
            foreach (var op in Operations.ToArray())
            {
                if (!op.Value()) continue;
                Operations.Remove(op);
                op.Key.Complete();
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner._gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(owner, routine);
            c.MethodName = MethodNameOf(routine);
            Coroutines.Add(c);
            Resume(c);
            return c;
        }

        private static string MethodNameOf(IEnumerator routine)
        {
            var n = routine.GetType().Name;
            int a = n.IndexOf('<'), b = n.IndexOf('>');
            return a >= 0 && b > a ? n.Substring(a + 1, b - a - 1) : n;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in Coroutines)
                if (c.Owner == owner && !c.Done && which(c)) c.Done = true;
        }

        private static bool Ready(Coroutine c)
        {
            if (c.ReadyFrame > Time.frameCount) return false;
            var w = c.Waiting;
            if (w is WaitForSeconds) return Time.time >= c.ReadyTime;
            if (w is Coroutine other) return other.Done;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        private static void Resume(Coroutine c)
        {
            c.Waiting = null;
            while (!c.Done && c.Stack.Count > 0)
            {
                var top = c.Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.Done = true;
                    return;
                }
                if (c.Done) return;
                if (!more)
                {
                    c.Stack.Pop();
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested && !(top is CustomYieldInstruction))
                {
                    c.Stack.Push(nested);
                    continue;
                }
                c.Waiting = y;
                c.ReadyFrame = Time.frameCount + 1;
                if (y is WaitForSeconds wait) { c.ReadyTime = Time.time + wait.Seconds; }
                else if (y is WaitForEndOfFrame) { c.ReadyFrame = _phase < Phase.EndOfFrame && _phase != Phase.Idle ? Time.frameCount : Time.frameCount + 1; }
                else if (y is Coroutine || y is AsyncOperation) { c.ReadyFrame = Time.frameCount; }
                return;
            }
            c.Done = true;
        }
    }
}
