/*
 * Measures the time since LastTimeThrownGrenade in the disappearance state and matches while it
 * falls inside the inclusive minTime to maxTime window.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions
{
    [Condition(THROWN_GRENADE, int.MinValue, int.MaxValue)]
    public class AfterTimeThrownGrenadeCondition : BaseCondition
    {
        private const string THROWN_GRENADE = "TimeThrownGrenade";

        private readonly int _minTime;
        private readonly int _maxTime;

        public AfterTimeThrownGrenadeCondition(int minTime, int maxTime)
        {
            _minTime = minTime;
            _maxTime = maxTime;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var timeThrownGrenade = context.NowTime - context.DisappearanceHintsStateModel.LastTimeThrownGrenade;
            // For example, min 2 and max 5 with a throw at 40 match for NowTime 42 through 45.
            return timeThrownGrenade >= _minTime && timeThrownGrenade <= _maxTime;
        }
    }
}
