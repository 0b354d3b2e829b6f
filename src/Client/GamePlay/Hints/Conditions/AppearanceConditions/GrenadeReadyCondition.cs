/*
 * Passes the appearance hint state's IsGrenadeReady flag straight through as the result. It takes
 * no arguments, so the attribute carries only its id.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions
{
    [Condition(GRENADE_READY)]
    public class GrenadeReadyCondition : BaseCondition
    {
        private const string GRENADE_READY = "GrenadeReady";

        public GrenadeReadyCondition() { }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            return context.AppearanceHintsStateModel.IsGrenadeReady;
        }
    }
}
