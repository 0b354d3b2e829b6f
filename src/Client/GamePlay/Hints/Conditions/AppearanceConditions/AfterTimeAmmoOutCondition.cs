/*
 * Hint condition that holds when NowTime minus StartTimeNoHaveAmmo lies within minTime..maxTime,
 * with both ends included. Example: bounds 2000 and 5000 with an elapsed 3000 pass.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions
{
    [Condition("TimeAmmoOut", int.MinValue, int.MaxValue)]
    public class AfterTimeAmmoOutCondition : BaseCondition
    {
        private readonly int _minTime;
        private readonly int _maxTime;

        public AfterTimeAmmoOutCondition(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }
        
        protected override bool CheckOnCompleted(IHintContext context)
        {
            int msTime = context.NowTime - context.AppearanceHintsStateModel.StartTimeNoHaveAmmo;
            return msTime >= _minTime && msTime <= _maxTime;
        }
    }
}
