using System;

namespace ZENRIVAN.Logs.Utils
{
    /// <summary>
    /// Tells how far the logger lags behind: the level follows the number of records waiting to be
    /// written, and LoadingLevelChanged is raised each time it changes.
    /// </summary>
    public class LoadingNotifier
    {
        public enum LoadingLevel
        {
            Normal = 0,
            High = 1,
            Critical = 2,
        }

        private readonly int _highThreshold;
        private readonly int _criticalThreshold;

        public LoadingNotifier(int highThreshold, int criticalThreshold)
        {
            if (highThreshold <= 0 || criticalThreshold < highThreshold)
                throw new ArgumentException("Thresholds must be positive and grow");

            _highThreshold = highThreshold;
            _criticalThreshold = criticalThreshold;
        }

        public event Action<LoadingLevel> LoadingLevelChanged;

        public LoadingLevel Level { get; private set; }

        public void Update(int pendingCount)
        {
            var level = pendingCount >= _criticalThreshold
                ? LoadingLevel.Critical
                : pendingCount >= _highThreshold ? LoadingLevel.High : LoadingLevel.Normal;

            if (level == Level)
                return;

            Level = level;
            var handler = LoadingLevelChanged;
            if (handler != null)
                handler(level);
        }
    }
}
