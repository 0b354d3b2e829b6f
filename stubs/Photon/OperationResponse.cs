// Stand-in for Photon's ExitGames.Client.Photon.OperationResponse (the server's answer to an operation).
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }
}
