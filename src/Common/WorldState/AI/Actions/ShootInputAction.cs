/*
 * Turns the shooting target into fire input. The aim angle points straight from the bot to the
 * target's current position, aiming is turned On, and the Shoot bit is added to any other pressed
 * buttons. The target id is recorded as ShotTargetId, and Time and WorldTime are stamped with
 * WorldTime one lower.
 */
namespace Aftermath.Common.WorldState.AI.Actions
{
    using Aftermath.Common.Extensions;
    using Aftermath.Common.Input;
    using Aftermath.Common.WorldState.AI.Contexts;

    public class ShootInputAction : BaseBotAction<BotContext>
    {
        public ShootInputAction()
        {
        }

        protected override void Execute(BotContext context)
        {
            var gameState = context.GameState;
            var botEntityState = gameState.WorldState[context.BotId];
            var input = gameState.Input.Input[botEntityState.Id];
            // ShootingTarget must name an entity in the world, because its Transform is read
            // without a check.
            var targetEntityState = gameState.WorldState[botEntityState.AiBattleData.ShootingTarget];
            var aimVector = targetEntityState.Transform.Position - botEntityState.Transform.Position;
            var normalizedRotationAngle = aimVector.normalized.GetRotationAngle();
            input.AimAngle = normalizedRotationAngle;
            input.AimMagnitude = AimMagnitude.On;
            input.Time = (uint)gameState.Time;
            input.WorldTime = (uint)(gameState.Time - 1);
            input.Buttons |= Buttons.Shoot;
            input.ShotTargetId = targetEntityState.Id;
        }

        public override UtilityAI.Interfaces.IAction Clone()
        {
            return new ShootInputAction();
        }
    }
}
