// Stand-in for the game engine's UnityEngine.AssetBundle: the bytes of a bundle file; no bundle format is read, so
// it holds no assets (no registry serves the engine).
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal byte[] Bytes;

        public Object LoadAsset(string name) { return null; }
        public T LoadAsset<T>(string name) where T : Object { return null; }
        public void Unload(bool unloadAllLoadedObjects) { Bytes = null; }
    }
}
