/*
 * Keeps a sliding window of samples whose x is a time. AddSample appends the sample and drops
 * every sample whose x is TimeTreshold or more behind the new sample's x; UpdateSource raises
 * OnUpdated so listeners such as ChartView redraw.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.Core.Utilities;
using UnityEngine;

namespace Aftermath.Client.Views.Charts
{
    public sealed class TimeDataSource : IChartDataSource<Vector2>
    {
        private readonly List<Vector2> _samples = new List<Vector2>();

        public float TimeTreshold = 10.0f;

        public event Action OnUpdated;

        public IEnumerable<Vector2> Samples
        {
            get
            {
                return _samples;
            }
        }

        public void AddSample(Vector2 sample)
        {
            _samples.Add(sample);

            var curTime = sample.x;

            // Iterating backwards keeps indices valid while RemoveAt shifts later items; with
            // threshold 10 and samples at x = 0 and 5, adding x = 12 removes 0 (12 - 0 >= 10) and
            // keeps 5.
            for (var i = _samples.Count - 1; i >= 0; i--)
            {
                if (curTime - _samples[i].x >= TimeTreshold)
                {
                    _samples.RemoveAt(i);
                }
            }
        }

        public void UpdateSource()
        {
            OnUpdated.SafeInvoke();
        }
    }
}
