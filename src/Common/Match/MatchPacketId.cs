using Aftermath.Common.Net;

namespace Aftermath.Common.Match
{
    /// <summary>
    /// The first byte of each packet the match server sends, as the client reads it through
    /// ServerPacketContent; the welcome also answers the client's Meta.
    /// </summary>
    public enum MatchPacketId : byte
    {
        Welcome = ServerPacketContent.Meta | ServerPacketContent.StringIntMap,
        StaticData = ServerPacketContent.RuleBook,
        ServerCommand = ServerPacketContent.GamePlay
    }
}
