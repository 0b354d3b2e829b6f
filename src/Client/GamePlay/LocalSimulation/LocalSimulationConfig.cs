/*
 * Unity asset holding local-simulation settings: match info, player and bot models, slot filters,
 * map assets, toggles and a config server base address. UpdateConfigs fetches two config blobs
 * over HTTP into serialized fields that are hidden from the inspector.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.LocalSimulation.Models;
using Aftermath.Common.Match;
using UnityEngine;

namespace Aftermath.Client.GamePlay.LocalSimulation {
    [Serializable]
    [CreateAssetMenu(menuName = "Configs/Local Simulation Config", fileName = "LocalSimulationConfig")]
    public sealed class LocalSimulationConfig : ScriptableObject {
        public MatchInfo MatchInfo;
        public LocalPlayerModel PlayerModel;
        public List<LocalPlayerModel> Bots;
        /// <summary>
        /// CopyPlayerModel drops equipment in any slot not listed here.
        /// </summary>
        public List<string> AvaliableSlots = new List<string> {
                "boots", "vest", "gauntlets", "helmet", "primary_weapon", "secondary_weapon"
            };
        /// <summary>
        /// Items in these slots match a prototype of any character class in ChangeTypeToPrototype.
        /// </summary>
        public List<string> WeaponSlots = new List<string> {
                "primary_weapon", "secondary_weapon"
        };
        public List<TextAsset> Maps;

        public string ServerAddress = "http://config-server.example:8500";
        
        /// <summary>
        /// Still serialized with the asset, only hidden in the inspector; UpdateConfigs fills it.
        /// </summary>
        [HideInInspector]
        public byte[] CommonConfig;
        [HideInInspector]
        public byte[] DebugConfig;
        private string _configAddrss = "/v1/kv/am/game-config/game-server-game-config/0.6?raw";
        private string _debugConfigAddress = "/v1/kv/am/game-config/game-server-debug-game-config/0.6?raw";
        
        public int FindMatchTime = 2;
        public bool BotsEnabled;
        public BadMatchNetworkSimulator.Profile BadNetSimulation;
        public bool Enabled;
        public bool HardLoadMap;
        public bool FeatureGrenadesEnabled;

        /// <summary>
        /// Each fetch is independent; a null result keeps the bytes from an earlier update, so one
        /// blob can be fresh while the other is stale.
        /// </summary>
        public void UpdateConfigs() {
            var common = HttpUtility.GetData(ServerAddress + _configAddrss);
            if (common != null) {
                CommonConfig = common;
            }

            var debug = HttpUtility.GetData(ServerAddress + _debugConfigAddress);
            if (debug != null) {
                DebugConfig = debug;
            }
        }
    }
}
