/*
 * Matches once CountDestroyedBarrels in the mastery state is at least the configured count. For
 * example, a count of 3 is true at 3, 4 and beyond.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.MasteryHints
{
    [Condition(COUNT_BARRELS, int.MinValue)]
    public class CountBarrelDestroyedCondition : BaseCondition
    {
        private const string COUNT_BARRELS = "CountBarrelDestroyed";

        private readonly int _count;

        public CountBarrelDestroyedCondition(int count)
        {
            _count = count;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            return context.MasteryHintsStateModel.CountDestroyedBarrels >= _count;
        }
    }
}
