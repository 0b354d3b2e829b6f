/*
 * Serializable player or bot description, copied and slot-filtered before a match; Team must be 1
 * or 2 to find a team entity, and Difficulty and Level pass to the client.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Aftermath.Client.GamePlay.LocalSimulation.Models {
    [Serializable]
    public sealed class LocalPlayerModel {
        public string Name;
        [Range(1, 2), Tooltip("The team bot belongs to. For now might only be 1 or 2")]
        public uint Team;
        public string AccountId;
        public string Class;
        public List<LocalPlayerEquipment> Equipment = new List<LocalPlayerEquipment>();
        public uint Difficulty = 1;
        public int Level = 1;
    }
}
