/*
 * Passes through the appearance state's IsInvisibilityNow flag. With IsRevert set on the base
 * class, it matches instead while that flag is false.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions
{
    [Condition(IS_INVISIBILITY_ACTIVE)]
    public class IsInvisibilityActiveCondition : BaseCondition
    {
        private const string IS_INVISIBILITY_ACTIVE = "IsInvisibilityActive";

        public IsInvisibilityActiveCondition() { }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            return context.AppearanceHintsStateModel.IsInvisibilityNow;
        }
    }
}
