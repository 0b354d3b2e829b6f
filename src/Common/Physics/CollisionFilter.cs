/*
 * Decides whether a physics body passes a query, using the body's UserData as a tag into the
 * current world's dynamic body table.
 */
using Volatile;

namespace Aftermath.Common.Physics
{
    public sealed class CollisionFilter
    {
        public bool CollideStatic;
        public GameState State;
        public CollisionLayer ColliderLayers;

        public CollisionFilter(bool checkWalls, CollisionLayer colliderLayers)
        {
            CollideStatic = checkWalls;
            ColliderLayers = colliderLayers;
        }

        /// <summary>
        /// State must be set before use. A body with no dynamic entry counts as static and passes
        /// only when CollideStatic is set; a dynamic one passes when its layer shares a bit with
        /// ColliderLayers.
        /// </summary>
        public bool Filter(VoltBody body)
        {
            var tag = (uint) body.UserData;
            var physicsDynamicBody = State.WorldState.PhysicsDynamicBody[tag];
            if (physicsDynamicBody == null)
                return CollideStatic;
            return (ColliderLayers & physicsDynamicBody.CollisionLayer) != 0;
        }
    }
}
