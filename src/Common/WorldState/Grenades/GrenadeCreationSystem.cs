using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.Grenades
{
    /// <summary>
    /// Keeps a held grenade's aim in step with the input: angle, strength, and whether the aim
    /// lies in the cancel area.
    /// </summary>
    public sealed class GrenadeCreationSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var config = gs.RuleBook.GrenadeConfig[(uint) GrenadeType.BarrierGrenadeType];
            foreach (var kvp in gs.WorldState.GrenadeInHand)
            {
                var input = gs.Input.Input[kvp.Key];
                if (input == null)
                {
                    continue;
                }

                kvp.Value.Angle = input.AimAngle;
                kvp.Value.AimMagnitudeCompressed = input.AimMagnitudeCompressed;
                kvp.Value.GrenadeInCanceArea = input.GrenadeIsCanceled
                    || (config != null && input.AimMagnitudeCompressed < config.GrenadeCancelTreshold);
            }
        }
    }
}
