/*
 * Unity asset, created from the Configs menu, that toggles debug replay and holds the replay data
 * as a text asset.
 */
using System;
using UnityEngine;

namespace Aftermath.Client.GamePlay.LocalSimulation
{
    [Serializable]
    [CreateAssetMenu(fileName = "DebugReplayConfig", menuName = "Configs/Debug Replay Config")]
    public class DebugReplayConfig : ScriptableObject
    {
        public bool Enabled;
        public TextAsset Replay;
    }
}
