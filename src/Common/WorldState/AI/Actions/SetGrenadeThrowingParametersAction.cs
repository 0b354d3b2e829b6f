/*
 * Prepares a grenade throw without performing it. The point calculation supplies a target, which
 * is shifted along the throw direction by the difficulty precision. AimMagnitudeCompressed,
 * ReachAngleToTarget and the due tick ThrowingTime are then stored in AiBattleData. InCooldown is
 * extended so the action is unavailable while the grenade cooldown runs or a throw is underway.
 */
namespace Aftermath.Common.WorldState.AI.Actions
{
    using Aftermath.Common.Extensions;
    using Aftermath.Common.WorldState.AI.Contexts;
    using Aftermath.Common.WorldState.AI.Interfaces;
    using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;
    using Volatile;

    public class SetGrenadeThrowingParametersAction : BaseBotAction<BotContext>
    {
        private readonly IGrenadePointCalculation _pointCalculation;

        public SetGrenadeThrowingParametersAction(IGrenadePointCalculation pointCalculation)
        {
            _pointCalculation = pointCalculation;
        }

        public SetGrenadeThrowingParametersAction(SetGrenadeThrowingParametersAction other)
        {
            _pointCalculation = other._pointCalculation;
        }

        public override bool InCooldown(IContext context)
        {
            var botContext = (BotContext)context;
            var botEntity = botContext.GameState.WorldState[botContext.BotId];
            
            // A grenade cooldown whose EndTime is at or after now blocks the action, and so does
            // IsThrowingNow. Otherwise the base DoNothingUntil check decides.
            if (botEntity.GrenadeCooldown != null && botEntity.GrenadeCooldown.EndTime >= botContext.GameState.Time)
            {
                return true;
            }

            if (botEntity.AiBattleData.IsThrowingNow)
            {
                return true;
            }
            
            return base.InCooldown(context);
        }

        protected override void Execute(BotContext context)
        {
            if(InProgress(context))
                return;
            var gameState = context.GameState;
            var entity = gameState.WorldState[context.BotId];
            var grenadeInitialTarget = _pointCalculation.Calculate(entity, gameState);
            var botConfig = gameState.RuleBook.BotDifficultyConfig[entity.AiBattleData.ConfigEntityId];
            var grenadeConfig = gameState.RuleBook.GrenadeConfig[1u];
            //Target positon with precision error.
            var grenadeThrowDirection = (grenadeInitialTarget - entity.Transform.Position).normalized;
            var random = gameState.WorldState.Random[1u];
            // The shift is Precision·(2s − 1) along the direction, where s is the NextGaussian
            // sample. With Precision 2 and s = 0.75 the point moves 1 unit farther away; any s
            // below 0.5 pulls it closer.
            grenadeInitialTarget += grenadeThrowDirection * (botConfig.Precision * RandomGenerator.NextGaussian(random) * 2 - botConfig.Precision);
            // The distance is measured past MinThrowDistance, so the ratio below is 0 at the
            // minimum throw and 1 at the maximum.
            var distance = (entity.Transform.Position - grenadeInitialTarget).magnitude - grenadeConfig.MinThrowDistance;
            var difference = grenadeConfig.MaxThrowDistance - grenadeConfig.MinThrowDistance;
            // The clamp keeps the value at least 0.01 above GrenadeCancelTreshold and at most 1.
            // For example, throw range 2..12 and a point 7 units away give (7 − 2)/10 = 0.5.
            entity.AiBattleData.AimMagnitudeCompressed = Mathf.Clamp(distance/difference, grenadeConfig.GrenadeCancelTreshold + 0.01f, 1f);
            var angle = grenadeThrowDirection.GetRotationAngle();
            // Angles above π are moved into the range up to π, so 3π/2 becomes −π/2.
            if (angle > Mathf.PI)
            {
                angle -= 2*Mathf.PI;
            }
            entity.AiBattleData.ReachAngleToTarget = angle;
            // The throw becomes due GrenadeThrowingDelay · 30 ticks of Time later, truncated to
            // int.
            entity.AiBattleData.ThrowingTime = (int)(gameState.Time + botConfig.GrenadeThrowingDelay * 30f);
        }

        public override IAction Clone()
        {
            return new SetGrenadeThrowingParametersAction(this);
        }
    }
}
