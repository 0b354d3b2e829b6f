/*
 * Stops a bot's aiming and firing. AimMagnitude is set Off and only the Shoot bit is cleared with
 * a mask, so other pressed buttons stay set. Time and WorldTime are stamped as in the other input
 * actions.
 */
namespace Aftermath.Common.WorldState.AI.Actions
{
    using Aftermath.Common.Input;
    using Aftermath.Common.WorldState.AI.Contexts;

    public class DropShootInputAction : BaseBotAction<BotContext>
    {
        public DropShootInputAction()
        {
        }

        protected override void Execute(BotContext context)
        {
            var input = context.GameState.Input.Input[context.BotId];
            input.AimMagnitude = AimMagnitude.Off;
            input.Buttons &= ~Buttons.Shoot;
            input.Time = (uint)context.GameState.Time;
            input.WorldTime = (uint)(context.GameState.Time - 1);
        }

        public override UtilityAI.Interfaces.IAction Clone()
        {
            return new DropShootInputAction();
        }
    }
}
