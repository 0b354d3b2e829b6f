using Aftermath.Common.Match;

namespace Aftermath.Common.WorldState.AI.Utils
{
    /// <summary>
    /// Tells whether an entity took damage lately, from the DamageAiInfo records the damage system
    /// leaves in the states kept in the history.
    /// </summary>
    public class CheckTargetUnderFire
    {
        private readonly GameStateHistory _history;

        public CheckTargetUnderFire(GameStateHistory history)
        {
            _history = history;
        }

        /// <summary>
        /// True when the entity was hit in any of the last ticks states of the history.
        /// </summary>
        public bool IsUnderFire(uint entityId, int ticks)
        {
            // The newest saved tick is the largest time among the history's slots.
            var latest = int.MinValue;
            for (var i = 0; i < _history.Size; i++)
            {
                var time = _history.Get((uint) i).Time;
                if (time > latest)
                {
                    latest = time;
                }
            }

            for (var i = 0; i < _history.Size; i++)
            {
                var state = _history.Get((uint) i);
                if (state.Time < 0 || latest - state.Time >= ticks)
                {
                    continue;
                }

                foreach (var info in state.WorldState.DamageAiInfo.ComponentValues)
                {
                    if (info.Victim != null && info.Victim.Id == entityId)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
