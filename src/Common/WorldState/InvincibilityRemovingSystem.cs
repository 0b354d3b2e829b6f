/*
 * Ends invincibility once the current tick reaches its FadeTime. The Invincibility row is queued
 * on the deferred deleter obtained before the loop, rather than deleted from the table being
 * enumerated, and the entity becomes Aimable again.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.WorldState
{
    public sealed class InvincibilityRemovingSystem : ExecutableSystem
    {
        public InvincibilityRemovingSystem() { }

        public override void Execute(GameState gs)
        {
            var delInvincibility = gs.Pools.Deferred.GetDeleter(gs.WorldState.Invincibility);
            foreach (var invincibility in gs.WorldState.Invincibility)
            {
                if (IsOutdated(gs, invincibility.Value))
                {
                    delInvincibility.Delete(invincibility.Key);
                    gs.WorldState[invincibility.Key].AddAimable();
                }
            }
        }

        /// <summary>
        /// The check is inclusive: a FadeTime of 200 expires on tick 200 itself.
        /// </summary>
        private static bool IsOutdated(GameState gs, Invincibility invincibility) 
            => gs.Time >= invincibility.FadeTime;
    }
}
