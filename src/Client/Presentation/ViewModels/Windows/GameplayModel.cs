/*
 * Holds match state for gameplay: whether the player is alive, match duration and time left, the
 * start countdown, and input data set once through the constructor.
 */
using UnityEngine;

using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding;

namespace Aftermath.Client.Presentation.ViewModels.Windows
{
    public sealed class GameplayModel
    {
        public bool IsPlayerAlive;
        public int MatchDuration;
        /// <summary>
        /// Starts at -1 until assigned.
        /// </summary>
        public float MatchTimeLeft = -1;
        public float StartCountdown;

        public GameplayModel(InputData inputData)
        {
            InputData = inputData;
        }

        public InputData InputData { get; private set; }
    }
}
