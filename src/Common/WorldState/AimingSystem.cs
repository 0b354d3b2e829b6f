/*
 * Runs each tick over every entity with character stats, or over one avatar when called with its
 * id. It keeps an Aiming component in step with that entity's current input.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;
using Aftermath.Common.Input;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// Marks the characters whose input aims this tick, with the aim's direction and the input's client
    /// and world time.
    /// </summary>
    public sealed class AimingSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (var id in gs.WorldState.CharacterStats.ComponentIds)
            {
                Aim(gs, id);
            }
        }

        public override void Execute(GameState gs, uint avatarId)
        {
            if (gs.WorldState.CharacterStats[avatarId] != null)
            {
                Aim(gs, avatarId);
            }
        }

        private static void Aim(GameState gs, uint id)
        {
            var input = gs.Input.Input[id];
            var entity = gs.WorldState[id];
            // A missing input counts as not aiming, so the Aiming component goes away on any tick
            // where the input is absent or the aim magnitude is not On.
            if (input == null || input.AimMagnitude != AimMagnitude.On)
            {
                entity.DelAiming();
                return;
            }

            var aiming = entity.AddAiming();
            aiming.Direction = input.AimAngle.GetDirection();
            aiming.ClientTime = input.Time;
            aiming.WorldTime = input.WorldTime;
        }
    }
}
