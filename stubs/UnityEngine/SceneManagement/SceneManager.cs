// Stand-in for the game engine's UnityEngine.SceneManagement.SceneManager (no registry serves the engine).
// Host API: SceneManager.RegisterScene(name, build) registers a scene under the next build index; build() creates
// the scene's root objects (as a scene file would). Awake/OnEnable of everything build() creates run after it returns.
// LoadScene(name or index) destroys every object of the loaded scenes except DontDestroyOnLoad ones (OnDisable,
// OnDestroy), raises sceneUnloaded, builds the new scene, makes it active and raises sceneLoaded.
// LoadSceneAsync does the same at the next frame. SceneManager.Clear() forgets the registrations.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private sealed class Entry
        {
            public string Name;
            public Action Build;
        }

        private static readonly List<Entry> Registered = new List<Entry>();
        private static readonly List<Scene> Loaded = new List<Scene>();
        private static int _nextHandle = 1;
        private static Scene _active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static Scene BuildingScene { get; private set; }

        public static void RegisterScene(string name, Action build)
        {
            Registered.Add(new Entry { Name = name, Build = build });
        }

        public static void Clear()
        {
            Registered.Clear();
            Loaded.Clear();
            _active = default(Scene);
            BuildingScene = default(Scene);
        }

        public static Scene GetActiveScene() { return _active; }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            var old = _active;
            _active = scene;
            BuildingScene = scene;
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }

        internal static bool IsLoaded(int handle) { return Loaded.Any(s => s.handle == handle); }

        internal static string NameOf(int buildIndex) { return buildIndex >= 0 && buildIndex < Registered.Count ? Registered[buildIndex].Name : null; }

        public static void LoadScene(string sceneName) { LoadScene(IndexOf(sceneName), LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(IndexOf(sceneName), mode); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

        /// <summary>
        /// The whole load, with its events, finishes inside this call, where Unity completes
        /// LoadScene in the next frame; an unknown index or name throws ArgumentException here,
        /// where Unity logs an error.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Registered.Count)
                throw new ArgumentException("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been registered.");
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in GameObject.Live.ToArray())
                    if (!go._destroyed && go.transform.parent == null && !go._dontDestroy) EngineLoop.DestroyNow(go);
                foreach (var old in Loaded.ToArray())
                {
                    Loaded.Remove(old);
                    sceneUnloaded?.Invoke(old);
                }
            }
            var scene = new Scene(_nextHandle++, sceneBuildIndex);
            Loaded.Add(scene);
            var previous = BuildingScene;
            BuildingScene = scene;
            // A scene loaded alone is the active one by the time its objects awake.
            bool activate = mode == LoadSceneMode.Single || !_active.IsValid();
            if (activate) SetActiveScene(scene);
            EngineLoop.BeginDefer();
            try
            {
                Registered[sceneBuildIndex].Build();
            }
            finally
            {
                EngineLoop.EndDefer();
            }
            if (!activate) BuildingScene = previous;
            Time.LevelLoadTime = Time.time;
            sceneLoaded?.Invoke(scene, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(IndexOf(sceneName), LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return LoadSceneAsync(IndexOf(sceneName), mode); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            bool done = false;
            EngineLoop.Track(op, () =>
            {
                if (!op.allowSceneActivation) return false;
                if (!done) { done = true; LoadScene(sceneBuildIndex, mode); }
                return true;
            });
            return op;
        }

        /// <summary>
        /// The roots are destroyed and sceneUnloaded is raised before this returns, unlike Unity's
        /// asynchronous unload. There is no guard against unloading the last loaded scene, which
        /// Unity refuses. The active scene is left unchanged even if it is the one unloaded.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            foreach (var root in scene.GetRootGameObjects()) EngineLoop.DestroyNow(root);
            Loaded.Remove(scene);
            sceneUnloaded?.Invoke(scene);
            var op = new AsyncOperation();
            EngineLoop.Track(op, () => true);
            return op;
        }

        private static int IndexOf(string sceneName)
        {
            var i = Registered.FindIndex(e => e.Name == sceneName);
            if (i < 0) throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been registered.");
            return i;
        }
    }
}
