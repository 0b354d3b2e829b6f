/*
 * Holds the local player's id plus three dictionaries keyed by uint player id: teammate scores,
 * opponent scores and player info.
 */
using System.Collections.Generic;

namespace Aftermath.Client.GamePlay.Models
{
    public sealed class ScoreModel
    {
        public uint LocalPlayerId;

        public Dictionary<uint, PlayerScore> Teammates;
        public Dictionary<uint, PlayerScore> Opponents;
        public Dictionary<uint, PlayerInfo> Players;
    }
}
