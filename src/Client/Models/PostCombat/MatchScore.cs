/*
 * Result of a match: the local player's id plus uint-keyed teammate, opponent and player
 * dictionaries, which copies of the struct share.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Models;

namespace Aftermath.Client.Models.PostCombat {
    public struct MatchScore {
        public uint LocalPlayerId;
        public Dictionary<uint, PlayerScore> Teammates;
        public Dictionary<uint, PlayerScore> Opponents;
        public Dictionary<uint, PlayerInfo> Players;
    }
}
