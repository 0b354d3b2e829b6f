/*
 * Matches once the mastery state's CountThrownGrenade is at least the configured count. With the
 * int.MinValue default, every value matches.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.MasteryHints
{
    [Condition(COUNT_GRENADE, int.MinValue)]
    public class CountThrownGrenadeCondition : BaseCondition
    {
        private const string COUNT_GRENADE = "CountThrownGrenade";

        private readonly int _count;

        public CountThrownGrenadeCondition(int count)
        {
            _count = count;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            return context.MasteryHintsStateModel.CountThrownGrenade >= _count;
        }
    }
}
