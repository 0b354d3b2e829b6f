// Stand-in for the game engine's UnityEngine.Networking.DownloadHandler: the body a request received (no registry serves the engine).
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] Data = new byte[0];

        public byte[] data { get { return Data; } }
        public string text { get { return Encoding.UTF8.GetString(Data); } }
        public bool isDone { get; internal set; }
    }
}
