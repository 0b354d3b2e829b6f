/*
 * Matches once the mastery state's CountAmmoCollected reaches the configured count, so it stays
 * true after passing it. The int.MinValue default makes any count match.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.MasteryHints
{
    [Condition(COUNT_AMMO, int.MinValue)]
    public class CountAmmoCollectedCondition : BaseCondition
    {
        private const string COUNT_AMMO = "CountAmmoCollected";

        private readonly int _count;

        public CountAmmoCollectedCondition(int count)
        {
            _count = count;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            return context.MasteryHintsStateModel.CountAmmoCollected >= _count;
        }
    }
}
