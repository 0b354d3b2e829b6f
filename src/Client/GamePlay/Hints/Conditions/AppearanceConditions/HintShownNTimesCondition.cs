/*
 * Matches when GetCountClosedHint for the named hint equals the configured count exactly, not when
 * it merely reaches it. For example, a count of 2 matches at two closes and stops matching at
 * three. The defaults are an empty name and int.MinValue.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions
{
    [Condition(HINT_SHOWN_N_TIME, "", int.MinValue)]
    public class HintShownNTimesCondition : BaseCondition
    {
        private const string HINT_SHOWN_N_TIME = "HintShownNTimes";

        private readonly int _count;
        private readonly string _hint;

        public HintShownNTimesCondition(string hint, int count)
        {
            _hint = hint;
            _count = count;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            return context.MasteryHintsStateModel.GetCountClosedHint(_hint) == _count;
        }
    }
}
