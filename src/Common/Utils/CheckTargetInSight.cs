/*
 * Decides whether one entity can see another, either with a physics ray cast or with precomputed
 * LineOfSight components. The ray-cast path writes the target id into _targetId just before
 * casting, because RaycastFilter reads that field during the cast. Each cast therefore depends on
 * the value set immediately before it.
 */
namespace Aftermath.Common.Utils
{
    using Aftermath.Common.Physics;
    using Aftermath.Common.WorldState;
    using Volatile;

    public class CheckTargetInSight
    {
        private uint _targetId;
        private readonly PhysicsWorld _physics;
        private readonly VoltBodyFilter _raycastFilter;
        
        public CheckTargetInSight(PhysicsWorld physicsWorld)
        {
            _physics = physicsWorld;
            _raycastFilter = RaycastFilter;
        }
        
        /// <summary>
        /// Returns false when the target is at or beyond distance, which is a strict comparison.
        /// Otherwise it casts along delta and succeeds only when the body reported by the cast is
        /// the target itself.
        /// </summary>
        public bool IsTargetInSight(Entity initiator, Entity target, float distance)
        {
            var delta = target.Transform.Position - initiator.Transform.Position;
            var isTargetClose = delta.magnitude < distance;
            if (!isTargetClose)
            {
                return false;
            }
            _targetId = target.Id;
            var resultTargetId = ShootRaycast(initiator.Transform.Position, delta, distance, 0);
            return resultTargetId == target.Id;
        }
        
        /// <summary>
        /// Uses no physics. It finds the first LineOfSight component that pairs the two ids in
        /// either order and then requires the distance between them to be at most distance, which
        /// is inclusive unlike the ray-cast overload.
        /// </summary>
        public bool IsTargetInSight(Entity initiator, Entity target, GameState gs, float distance)
        {
            foreach (var lineOfSight in gs.WorldState.LineOfSight.ComponentValues)
            {
                if (lineOfSight.Avatar1Id == initiator.Id && lineOfSight.Avatar2Id == target.Id || lineOfSight.Avatar1Id == target.Id && lineOfSight.Avatar2Id == initiator.Id)
                {
                    var distanceFrom = (initiator.Transform.Position - target.Transform.Position).magnitude;
                    return distanceFrom <= distance;
                }
            }

            return false;
        }

        private uint ShootRaycast(Vector2 origin, Vector2 direction, float distance, int deltaTime)
        {
            var raycast = _physics.RayCast(origin, direction, distance, _raycastFilter, deltaTime);

            // A miss and a static-body hit both give 0.
            if (!raycast.IsValid || raycast.Body.IsStatic)
            {
                return 0;
            }

            return (uint)raycast.Body.UserData;
        }

        /// <summary>
        /// Only static bodies and the current target pass this filter, so other dynamic bodies
        /// cannot stop the ray.
        /// </summary>
        private bool RaycastFilter(VoltBody body)
        {
            var rayHitId = (uint)body.UserData;
            if (body.IsStatic || rayHitId == _targetId)
            {
                return true;
            }

            return false;
        }
    }
}
