using Aftermath.Common.WorldState.AI.Interfaces;
using Volatile;

namespace Aftermath.Common.WorldState.AI
{
    /// <summary>
    /// Where a bot throws: a damage grenade at its shooting target (else its hunt target), a
    /// healing or barrier grenade at its own feet.
    /// </summary>
    public class GrenadePointCalculation : IGrenadePointCalculation
    {
        public Vector2 Calculate(Entity initiator, GameState gs)
        {
            var battle = initiator.AiBattleData;
            if (initiator.CharacterStats.GrenadeExplosingDamageMode)
            {
                var targetId = battle.ShootingTarget != AiHelper.NoTarget ? battle.ShootingTarget : battle.HuntTarget;
                var target = gs.WorldState[targetId];
                if (target != null && target.Transform != null)
                {
                    return target.Transform.Position;
                }
            }

            return initiator.Transform.Position;
        }
    }
}
