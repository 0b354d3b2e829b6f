/*
 * Matches while the configured hint name is contained in the appearance state's HintsShowingNow
 * collection. This lets one hint depend on another being listed as showing. The default name is an
 * empty string.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions
{
    [Condition(IS_HINT_SHOWING, "")]
    public class IsHintShowingCondition : BaseCondition
    {
        private const string IS_HINT_SHOWING = "IsHintShowing";

        private readonly string _hint;

        public IsHintShowingCondition(string hint)
        {
            _hint = hint;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            return context.AppearanceHintsStateModel.HintsShowingNow.Contains(_hint);
        }
    }
}
