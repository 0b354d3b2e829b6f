/*
 * Matches when the DeadFrom value in the appearance hint state equals the one given at
 * construction. Plain enum equality is used, so exactly one DeadFrom value matches. The
 * attribute's default argument is DeadFrom.None.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions
{
    [Condition(DEAD_FROM, Aftermath.Client.GamePlay.Models.Hints.DeadFrom.None)]
    public class DeadFromCondition : BaseCondition
    {
        private const string DEAD_FROM = "DeadFrom";

        private readonly Aftermath.Client.GamePlay.Models.Hints.DeadFrom _deadFrom;

        public DeadFromCondition(Aftermath.Client.GamePlay.Models.Hints.DeadFrom deadFrom)
        {
            _deadFrom = deadFrom;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            return context.AppearanceHintsStateModel.DeadFrom == _deadFrom;
        }
    }
}
