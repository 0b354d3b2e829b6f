// Stand-in for Photon's ExitGames.Client.Photon.EventData (an event the server pushed to the peer).
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }
}
