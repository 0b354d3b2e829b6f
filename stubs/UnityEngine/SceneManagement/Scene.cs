// Stand-in for the game engine's UnityEngine.SceneManagement.Scene: a handle to a loaded scene (no registry serves the engine).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly int _handle;
        private readonly int _buildIndex;

        internal Scene(int handle, int buildIndex)
        {
            _handle = handle;
            _buildIndex = buildIndex;
        }

        internal int handle { get { return _handle; } }

        public string name { get { return _handle == 0 ? null : SceneManager.NameOf(_buildIndex); } }
        /// <summary>
        /// Here path is just the registered name; in Unity it is the scene's asset path.
        /// </summary>
        public string path { get { return name; } }
        public int buildIndex { get { return _handle == 0 ? -1 : _buildIndex; } }
        public bool isLoaded { get { return _handle != 0 && SceneManager.IsLoaded(_handle); } }

        public bool IsValid() { return _handle != 0; }

        /// <summary>
        /// Unlike Unity, this does not throw for an unloaded scene.
        /// </summary>
        public GameObject[] GetRootGameObjects()
        {
            var h = _handle;
            return GameObject.Live.Where(g => !g._destroyed && g.transform.parent == null && g._scene._handle == h && !g._dontDestroy).ToArray();
        }

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            rootGameObjects.AddRange(GetRootGameObjects());
        }

        public static bool operator ==(Scene a, Scene b) { return a._handle == b._handle; }
        public static bool operator !=(Scene a, Scene b) { return a._handle != b._handle; }
        public override bool Equals(object other) { return other is Scene s && s._handle == _handle; }
        public override int GetHashCode() { return _handle; }
    }
}
