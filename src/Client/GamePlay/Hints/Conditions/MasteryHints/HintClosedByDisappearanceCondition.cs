/*
 * Matches once GetCountClosedHint for the named hint is at least the configured count. A close
 * count of 2 therefore satisfies counts of 1 and 2, unlike the exact equality that
 * HintShownNTimesCondition uses.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.MasteryHints
{
    [Condition(CLOSE_COUNT_HINT, int.MinValue, "")]
    public class HintClosedByDisappearanceCondition : BaseCondition
    {
        private const string CLOSE_COUNT_HINT = "HintClosedByDisappearance";

        private readonly int _count;
        private readonly string _hint;

        public HintClosedByDisappearanceCondition(int count, string hint)
        {
            _count = count;
            _hint = hint;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            return context.MasteryHintsStateModel.GetCountClosedHint(_hint) >= _count;
        }
    }
}
