/*
 * Shows a fuse countdown on timed grenades. Each update turns the timer's StartTime minus the
 * current state Time into tenths of a second and hands the view a cached or freshly formatted
 * string. Grenades in contact-explosion mode are skipped.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Presentation.GrenadePresentation
{
    [UsedImplicitly]
    public class GrenadeExplosingTimePresenter : IComponentPresenter
    {
        /// <summary>
        /// Strings keyed by rounded float seconds, filled once so most updates avoid string
        /// formatting.
        /// </summary>
        private readonly Dictionary<float, string> _countDownTexts;

        public GrenadeExplosingTimePresenter()
        {
            _countDownTexts = new Dictionary<float, string>();
            _countDownTexts.Add(0.0f, "0");

            // Rounding after every step keeps the keys exact one-decimal floats (0.1 through 4.9),
            // so they match the rounded lookup value.
            for (float i = 0.1f; i < 5f; i += 0.1f, i = (float)Math.Round(i, 1))
            {
                _countDownTexts.Add(i, $"{i:0.0}");
            }
        }

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var sensorMovementView = (GrenadeView)view;
            if (sensorMovementView.GrenadeContactExplosingMode)
            {
                return;
            }
            var grenadeExplosingTimer = gs.ProcessedState.WorldState.GrenadeExplosingTimer[id];
            var ticksPassedFromMatchStart = grenadeExplosingTimer.StartTime - gs.ProcessedState.Time;
            // The value is clamped to 0–5, raised by 0.1, then rounded. A difference of 60 gives
            // 2.0, then 2.1, shown as "2.1". Results of 5.0 and 5.1 miss the cache and are
            // formatted below.
            var secondsPassed =
                (float)Math.Round(Mathf.Clamp(ticksPassedFromMatchStart * 0.033333335f, 0.0f,
                                      5f) + 0.1f, 1);
            if (!_countDownTexts.TryGetValue(secondsPassed, out var countDownText))
            {
                countDownText = $"{secondsPassed:0.0}";
            }

            sensorMovementView.SetCountDownSeconds(countDownText);
        }
    }
}
