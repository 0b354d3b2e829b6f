/*
 * Measures the time since LastTimeEnemyWasNear in the disappearance state and matches when it
 * falls between minTime and maxTime inclusive.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions
{
    [Condition(WAS_NEAR_ENEMY, int.MinValue, int.MaxValue)]
    public class AfterTimeEnemyWasNearCondition : BaseCondition
    {
        private const string WAS_NEAR_ENEMY = "TimeEnemyWasNear";

        private readonly int _minTime;
        private readonly int _maxTime;

        public AfterTimeEnemyWasNearCondition(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var nearEnemyTime = context.NowTime - context.DisappearanceHintsStateModel.LastTimeEnemyWasNear;
            // With min 0 and max 0, it matches only while NowTime equals the stored time.
            return nearEnemyTime >= _minTime && nearEnemyTime <= _maxTime;
        }
    }
}
