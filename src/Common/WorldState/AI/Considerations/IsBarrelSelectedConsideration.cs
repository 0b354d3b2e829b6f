/*
 * Scores one when the bot's current shooting target resolves to an entity that has an
 * ExplosiveBarrel component, and zero otherwise. This includes the case where the id resolves to
 * nothing, which the null check below allows for.
 */
using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.UtilityAI;
using Aftermath.Common.WorldState.AI.UtilityAI.Considerations;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;

namespace Aftermath.Common.WorldState.AI.Considerations
{
    public class IsBarrelSelectedConsideration : ConsiderationBase<BotContext>
    {
        public const uint Id = 021;

        public IsBarrelSelectedConsideration(float weight) : base(Id, weight)
        {
        }

        public IsBarrelSelectedConsideration(IsBarrelSelectedConsideration other) : base(other)
        {
        }

        public override IConsideration Clone()
        {
            return new IsBarrelSelectedConsideration(this);
        }

        protected override void Consider(BotContext context)
        {
            var bot       = context.GameState.WorldState[context.BotId];
            // AiBattleData.ShootingTarget is resolved through the world-state indexer, and its
            // result is null-checked below.
            var shootingTarget = context.GameState.WorldState[bot.AiBattleData.ShootingTarget];

            if(shootingTarget != null && shootingTarget.ExplosiveBarrel != null)
            {
              Utility = Utility.GetOneUtility(Weight); 
            }
            else
            {
              Utility = Utility.GetZeroUtility(Weight); 
            }
        }
    }
}
