/*
 * Measures how long ago LastTimeAimed was, as NowTime minus that timestamp, and matches inside the
 * inclusive window from minTime to maxTime.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions
{
    [Condition(PLAYER_NOT_AIMED, int.MinValue, int.MaxValue)]
    public class PlayerNotAimedTimeCondition : BaseCondition
    {
        private const string PLAYER_NOT_AIMED = "PlayerNotAimed";

        private readonly int _minTime;
        private readonly int _maxTime;

        public PlayerNotAimedTimeCondition(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var timeNotAimed = context.NowTime - context.AppearanceHintsStateModel.LastTimeAimed;
            // A minTime above maxTime leaves an empty window, so the check can then never succeed
            // before IsRevert.
            return timeNotAimed >= _minTime && timeNotAimed <= _maxTime;
        }
    }
}
