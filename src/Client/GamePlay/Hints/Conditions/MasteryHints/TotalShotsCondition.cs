/*
 * Matches once the mastery state's CountShots is at least the configured count, so it remains true
 * after the threshold is crossed.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.MasteryHints
{
    [Condition(COUNT_SHOTS, int.MinValue)]
    public class TotalShotsCondition : BaseCondition
    {
        private const string COUNT_SHOTS = "TotalShots";

        private readonly int _count;

        public TotalShotsCondition(int count)
        {
            _count = count;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            return context.MasteryHintsStateModel.CountShots >= _count;
        }
    }
}
