/*
 * Drives ShotHittableView.UpdateEffects for every registered view, once per Zenject tick. Views
 * add themselves in Start and remove themselves in OnDestroy.
 */
using System.Collections.Generic;

using Aftermath.Client.Core.Utilities;

using Zenject;

namespace Aftermath.Client.GamePlay.Views.Shots
{
    public sealed class ShotHittableViewManager : ITickable
    {
        private readonly ITimeManager _timeManager;
        /// <summary>
        /// Capacity 500 is only preallocation; more views can still register.
        /// </summary>
        private readonly List<ShotHittableView> _shotHittableViews = new List<ShotHittableView>(500);

        public ShotHittableViewManager(ITimeManager timeManager)
        {
            _timeManager = timeManager;
        }

        /// <summary>
        /// No duplicate check; RemoveView removes only the first occurrence.
        /// </summary>
        public void RegisterView(ShotHittableView view)
        {
            _shotHittableViews.Add(view);
        }

        public void RemoveView(ShotHittableView view)
        {
            _shotHittableViews.Remove(view);
        }

        /// <summary>
        /// The time is read once per tick, so every view compares its effects against the same
        /// timestamp.
        /// </summary>
        public void Tick()
        {
            float time = _timeManager.RealTimeSinceStartup;

            for (int i = 0; i < _shotHittableViews.Count; ++i)
            {
                _shotHittableViews[i].UpdateEffects(time);
            }
        }
    }
}
