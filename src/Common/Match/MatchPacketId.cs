using Aftermath.Common.Net;

namespace Aftermath.Common.Match
{
    /// <summary>
    /// The first byte of each packet the match server sends, one content bit each, as the client
    /// reads it through ServerPacketContent.
    /// </summary>
    public enum MatchPacketId : byte
    {
        Welcome = ServerPacketContent.StringIntMap,
        StaticData = ServerPacketContent.RuleBook,
        ServerCommand = ServerPacketContent.GamePlay
    }
}
