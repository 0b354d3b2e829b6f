/*
 * Revalidates the avatar's current aim-assist target each tick and writes the result into the
 * input sample of the previous tick. The sample's ShotTarget ends up as the target id, or 0 when
 * there is no target or validation fails, and a failed target is also removed. Only the per-avatar
 * Execute does any work.
 */
using Aftermath.Client.GamePlay.Inputs;
using Aftermath.Common.ECS;
using Aftermath.Common.Input;
using Aftermath.Common.Physics;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class ValidateCurrentTargetSystem : ExecutableSystem
    {
        /// <summary>
        /// Must match the out-of-cone code returned by TargetValidator.ValidateTargetAvailability.
        /// </summary>
        private const int NoValidAngle = 6;
        private const int Validated = 0;

        private readonly TargetValidator _targetValidator;
        private readonly IInputSampler _inputSampler;

        public ValidateCurrentTargetSystem(PhysicsWorld physics, IInputSampler inputSampler)
        {
            // Invisible and invincible bodies are ignored by the ray, so they cannot be confirmed
            // as targets.
            _targetValidator = new TargetValidator(physics, true, true);
            _inputSampler = inputSampler;
        }

        public override void Execute(GameState gs)
        {
        }

        public override void Execute(GameState gs, uint avatarId)
        {
            CurrentTarget target = gs.WorldState.CurrentTarget[avatarId];
            // The sample for gs.Time - 1 is read and replaced.
            int prevTimeIndex = gs.Time - 1;
            Sample currentInput = _inputSampler.GetSample(prevTimeIndex);
            if (target == null)
            {
                currentInput.ShotTarget = 0;
                _inputSampler.ReplaceInput(currentInput, prevTimeIndex);
                return;
            }

            Entity avatarEntity = gs.WorldState[avatarId];
            WeaponStats weaponStats = avatarEntity.CurrentWeapon.Weapon.WeaponStats;
            Entity targetEntity = avatarEntity.CurrentTarget.Target;

            int result = _targetValidator.ValidateTargetAvailability(gs,
                targetEntity, avatarEntity,
                0, weaponStats.AimingAssistConeAngle, weaponStats.ShotDistance, avatarEntity.Aiming.Direction,
                false);
            // A target outside the aim-assist cone gets a second check with the wider close-combat
            // angle and shorter distance. Any other failure is final.
            if (result == NoValidAngle)
                result = _targetValidator.ValidateTargetAvailability(gs,
                    targetEntity, avatarEntity,
                    0, weaponStats.CloseCombatAssistAngle, weaponStats.CloseCombatAssistDistance,
                    avatarEntity.Aiming.Direction,
                    false);

            // Failed targets are dropped; the sample's shot target is then cleared.
            if (result != Validated)
            {
                avatarEntity.DelCurrentTarget();
                currentInput.ShotTarget = 0;
            }
            else
                currentInput.ShotTarget = targetEntity.Id;

            _inputSampler.ReplaceInput(currentInput, prevTimeIndex);
        }
    }
}
