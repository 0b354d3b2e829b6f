/*
 * Matches while the configured StatusEffect is contained in the appearance state's NowEffects
 * collection. The default argument is StatusEffect.None, which matches only if None itself is
 * contained there.
 */
using Aftermath.Client.GamePlay.Hints.Enums;
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions
{
    [Condition(PLAYER_HAS_STATUS_EFFECT, StatusEffect.None)]
    public class PlayerHasStatusEffectCondition : BaseCondition
    {
        private const string PLAYER_HAS_STATUS_EFFECT = "PlayerHasStatusEffect";

        private readonly StatusEffect _effect;

        public PlayerHasStatusEffectCondition(StatusEffect effect)
        {
            _effect = effect;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            return context.AppearanceHintsStateModel.NowEffects.Contains(_effect);
        }
    }
}
