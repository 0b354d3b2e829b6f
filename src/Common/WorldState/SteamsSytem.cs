/*
 * Each run recomputes for every avatar whether it lies within any InvisibilitySpotStats circle,
 * adding InsideInSteam when it does and removing it when it does not. The flag therefore holds
 * only the latest position.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;
using Aftermath.Common.RuleBook;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public class SteamsSytem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (var kv in gs.WorldState.Avatar)
            {
                var avatar = gs.WorldState[kv.Key];

                if (IsStayOnStream(gs, avatar))
                {
                    avatar.AddInsideInSteam();
                }
                else
                {
                    avatar.DelInsideInSteam();
                }
            }
        }

        /// <summary>
        /// Returns on the first circle that contains the avatar; overlapping spots have no further
        /// effect.
        /// </summary>
        private static bool IsStayOnStream(GameState gs, Entity avatarEntity)
        {
            var transform = avatarEntity.Transform;

            foreach (InvisibilitySpotStats spot in gs.RuleBook.InvisibilitySpotStats.ComponentValues)
            {
                if (transform.IsInCircle(spot.Center, spot.CollideRadius))
                    return true;
            }

            return false;
        }
    }
}
