/*
 * Serializable match settings: map name, server address, application name, team size and two game
 * counts.
 */
using System;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Models
{
    [Serializable]
    public sealed class MatchInfo
    {
        public string MapName;
        public string ServerAddress;
        public string ApplicationName;
        public int TeamSize;
        public int GamesPlayed;
        public int GamesToUnlockGrenade;
    }
}
