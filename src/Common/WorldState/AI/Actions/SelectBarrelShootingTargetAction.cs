/*
 * May replace a bot's shooting target with an explosive barrel near that target. Barrels are
 * checked in collection order, and the first one close enough to the target and visible from the
 * bot becomes the new ShootingTarget. If no barrel qualifies, the target stays unchanged.
 */
namespace Aftermath.Common.WorldState.AI.Actions
{
    using Aftermath.Common.Extensions;
    using Aftermath.Common.Input;
    using Aftermath.Common.Utils;
    using Aftermath.Common.WorldState.AI.Contexts;

    public class SelectBarrelShootingTargetAction : BaseBotAction<BotContext>
    {
        private readonly CheckTargetInSight _checkTargetInSight;
        
        public SelectBarrelShootingTargetAction(CheckTargetInSight checkTargetInSight)
        {
            _checkTargetInSight = checkTargetInSight;
        }

        public SelectBarrelShootingTargetAction(SelectBarrelShootingTargetAction other)
        {
            // Clones share one CheckTargetInSight instance, including its _targetId field.
            _checkTargetInSight = other._checkTargetInSight;
        }

        protected override void Execute(BotContext context)
        {
            var gameState = context.GameState;
            var botEntityState = gameState.WorldState[context.BotId];
            var targetEntityState = gameState.WorldState[botEntityState.AiBattleData.ShootingTarget];
            
            // A target that is already a barrel is kept.
            if(targetEntityState.ExplosiveBarrel != null)
                return;

            var targetAvatarPosition = targetEntityState.Transform.Position;
            var botWeaponShotDistance = botEntityState.CurrentWeapon.Weapon.WeaponStats.ShotDistance;
            
            foreach (var explosiveBarrel in gameState.WorldState.ExplosiveBarrel)
            {
                var explosiveBarrelStats = gameState.RuleBook.ExplosiveBarrelStats[explosiveBarrel.Key];
                // Barrel stats are looked up in the rule book by the barrel's entity id. The
                // distance is measured from the current target, not from the bot.
                var distanceToBarrel = (targetAvatarPosition - explosiveBarrelStats.Center).magnitude;

                // Both limits apply to that same target-to-barrel distance. For example,
                // DamageRadius 5, shot distance 20 and distance 6 skip the barrel.
                if (distanceToBarrel > explosiveBarrelStats.DamageRadius || distanceToBarrel > botWeaponShotDistance)
                {
                    continue;
                }
                
                // Uses the ray-cast overload, so static bodies hide the barrel and the barrel must
                // be strictly closer to the bot than the shot distance.
                if (_checkTargetInSight.IsTargetInSight(botEntityState, gameState.WorldState[explosiveBarrel.Key], botEntityState.CurrentWeapon.Weapon.WeaponStats.ShotDistance))
                {
                    botEntityState.AiBattleData.ShootingTarget = explosiveBarrel.Key;
                    return;
                }
            }
        }

        public override UtilityAI.Interfaces.IAction Clone()
        {
            return new SelectBarrelShootingTargetAction(this);
        }
    }
}
