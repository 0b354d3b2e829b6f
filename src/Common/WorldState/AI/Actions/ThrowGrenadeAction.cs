/*
 * Drives a bot's grenade throw as a utility-AI action by writing to the bot's input entry rather
 * than acting on the world directly. Execute moves the throw forward one step per call. It presses
 * the grenade button, turns to the stored reach angle, and waits for the throwing time. It then
 * adjusts the throw magnitude until it matches and releases. InProgress reports the IsThrowingNow
 * flag that Execute sets and clears, and InCooldown reads the entity's grenade cooldown.
 */
using Aftermath.Common.Input;
using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

using Aftermath.Common.Extensions;
using System;

namespace Aftermath.Common.WorldState.AI.Actions
{
    public class ThrowGrenadeAction : BaseBotAction<BotContext>
    {
        public ThrowGrenadeAction()
        {

        }

        /// <summary>
        /// Sentinel meaning no throw target is set; Execute stops when the stored magnitude equals
        /// it and writes it back after a release.
        /// </summary>
        private const float NoReachAngle = float.MinValue;

        public override bool InCooldown(IContext context)
        {
            var botContext = (BotContext)context;

            var entity = botContext.GameState.WorldState[botContext.BotId];

            // Cooldown end is inclusive: with EndTime 100 the action is still in cooldown at time
            // 100 and free at 101.
            return entity.GrenadeCooldown != null
                && entity.GrenadeCooldown.EndTime >= botContext.GameState.Time;
        }

        public override bool InProgress(IContext context)
        {
            var botContext = (BotContext)context;

            var entity = botContext.GameState.WorldState[botContext.BotId];

            return entity.AiBattleData.IsThrowingNow;
        }

        protected override void Execute(BotContext context)
        {
            var gameState = context.GameState;
            var worldState = gameState.WorldState;
            var botEntity = worldState[context.BotId];

            // A previous throw whose finish time has not yet passed blocks any new input.
            if(botEntity.ThrowingGrenade != null
                && botEntity.ThrowingGrenade.FinishTime >= gameState.Time)
            {
                return;
            }

            if (botEntity.AiBattleData.AimMagnitudeCompressed.NearlyEqual(NoReachAngle))
            {
                botEntity.AiBattleData.IsThrowingNow = false;
                return;
            }

            var botInputItem = gameState.Input.Input[botEntity.Id];

            botEntity.AiBattleData.IsThrowingNow = true;

            // Plain assignment replaces any other buttons in this input entry.
            if (botEntity.GrenadeInHand == null && botEntity.WeaponLowering == null)
            {
                botEntity.AiBattleData.IsThrowingNow = true;
                botInputItem.Buttons = Buttons.Grenade;
                botInputItem.Time = (uint)gameState.Time;
                botInputItem.WorldTime = (uint)(gameState.Time - 1);
            }

            // Rotation comes first: while the facing differs from the target angle, only the aim
            // is written and the step ends.
            if (!Math.Abs(botEntity.AiBattleData.ReachAngleToTarget - botEntity.Transform.Angle).NearlyEqual(0.0f))
            {
                botInputItem.AimAngle = botEntity.AiBattleData.ReachAngleToTarget;
                botInputItem.AimMagnitude = AimMagnitude.On;
                botInputItem.Time = (uint)gameState.Time;
                botInputItem.WorldTime = (uint)(gameState.Time - 1);
                return;
            }

            if (botEntity.GrenadeInHand == null)
            {
                return;
            }

            if(botEntity.AiBattleData.ThrowingTime >= gameState.Time)
            {
                return;
            }

            // Release happens only once the held grenade's magnitude matches the wanted one.
            // Resetting both values to the sentinel makes the next call clear IsThrowingNow.
            if (botEntity.GrenadeInHand.AimMagnitudeCompressed.NearlyEqual(botEntity.AiBattleData.AimMagnitudeCompressed))
            {
                botInputItem.AimMagnitudeCompressed = botEntity.AiBattleData.AimMagnitudeCompressed;
                botInputItem.AimMagnitude = AimMagnitude.Off;
                botInputItem.Buttons |= Buttons.ThrowingGrenade;

                botEntity.AiBattleData.AimMagnitudeCompressed = NoReachAngle;
                botEntity.AiBattleData.ReachAngleToTarget = NoReachAngle;
            }
            else
            {
                botInputItem.AimMagnitudeCompressed = botEntity.AiBattleData.AimMagnitudeCompressed;
                botInputItem.AimMagnitude = AimMagnitude.On;
            }

            botInputItem.Time = (uint)gameState.Time;
            botInputItem.WorldTime = (uint)(gameState.Time - 1);
        }

        public override IAction Clone()
        {
            return new ThrowGrenadeAction();
        }
    }
}
