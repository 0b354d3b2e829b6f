/*
 * Matches only while the appearance state's IsHintShowed flag is false. This negation is separate
 * from the base IsRevert flip and stacks with it.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions
{
    [Condition(NO_HINT_NOW)]
    public class NoHintsNowCondition : BaseCondition
    {
        private const string NO_HINT_NOW = "NoHintNow";

        public NoHintsNowCondition() { }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            return !context.AppearanceHintsStateModel.IsHintShowed;
        }
    }
}
