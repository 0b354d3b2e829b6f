/*
 * Takes NowTime minus the disappearance state's LastTimeBarrierDisappeared and matches while the
 * result lies between minTime and maxTime, both ends included.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions
{
    [Condition(LAST_DISAPPEARED_BARRIER, int.MinValue, int.MaxValue)]
    public class AfterTimeBarrierDisappeared : BaseCondition
    {
        private const string LAST_DISAPPEARED_BARRIER = "TimeBarrierDisappeared";

        private readonly int _minTime;
        private readonly int _maxTime;

        public AfterTimeBarrierDisappeared(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var lastDisappearedBarrier = context.NowTime - context.DisappearanceHintsStateModel.LastTimeBarrierDisappeared;
            // If the stored time is later than NowTime, the difference is negative and matches
            // only when minTime is at or below it.
            return lastDisappearedBarrier >= _minTime && lastDisappearedBarrier <= _maxTime;
        }
    }
}
