/*
 * Moves entities through the physics world and copies the results back. For each Movement row,
 * ExecuteMovement sets the body's velocity from the component and trims it with a circle cast.
 * Then the world is stepped and every dynamic body's position is written into its Transform.
 * Velocities must be set before the step and positions read after it. The per-avatar overload
 * steps only that avatar's body, and the shared CollisionFilter needs the current GameState before
 * any cast.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Physics;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class MovePhysicsSystem : ExecutableSystem
    {
        private readonly PhysicsWorld _physicsWorld;
        private readonly CollisionFilter _moveFilter;
        private readonly VoltBodyFilter _collisionFilterDelegate;

        public MovePhysicsSystem(PhysicsWorld physicsWorld)
        {
            _physicsWorld = physicsWorld;
            // This filter checks walls and is built with the ExplosiveBarrel layer. It serves both
            // the circle cast and the overlap raycast below.
            _moveFilter = new CollisionFilter(checkWalls: true, CollisionLayer.ExplosiveBarrel);
            _collisionFilterDelegate = _moveFilter.Filter;
        }

        public override void Execute(GameState gs)
        {
            _moveFilter.State = gs;

            foreach (var movement in gs.WorldState.Movement)
            {
                ExecuteMovement(gs, movement.Key, movement.Value);
            }

            _physicsWorld.Update();

            foreach (var entityId in gs.WorldState.PhysicsDynamicBody.ComponentIds)
            {
                ExecutePhysicsDynamicBody(gs, entityId);
            }
        }

        public override void Execute(GameState gs, uint avatarId)
        {
            _moveFilter.State = gs;

            var movement = gs.WorldState.Movement[avatarId];

            if (movement != null)
            {
                ExecuteMovement(gs, avatarId, movement);
                _physicsWorld.Update(avatarId);

                var physicsDynamicBody = gs.WorldState.PhysicsDynamicBody[avatarId];
                if (physicsDynamicBody != null)
                {
                    ExecutePhysicsDynamicBody(gs, avatarId);
                }
            }
        }

        private void ExecutePhysicsDynamicBody(GameState gs, uint entityId)
        {
            var targetBody = _physicsWorld.GetBody(entityId);

            if (targetBody != null)
            {
                var transform = gs.WorldState.Transform[entityId];
                transform.Position = targetBody.Position;
            }
        }

        private void ExecuteMovement(GameState gs, uint entityId, Movement movement)
        {
            var targetBody = _physicsWorld.GetBody(entityId);

            if (targetBody != null)
            {
                // CalculateRadius returns true when the entity has neither collider; its body then
                // keeps whatever velocity it already had.
                if (CalculateRadius(gs, entityId, out var raycastRadius))
                {
                    return;
                }
                    
                // @volatile has no rotation
                targetBody.AngularVelocity = 0;
                targetBody.LinearVelocity = movement.Velocity;
                CircleRayCastSpeedCorrection(targetBody, 1f / 30f, raycastRadius);
            }
        }

        /// <summary>
        /// Returns true to signal that there is no collider. A circle collider's Radius takes
        /// precedence, then a box collider's RaycastRadius, and the out value stays 0 when neither
        /// exists.
        /// </summary>
        private static bool CalculateRadius(GameState gs, uint id, out float raycastRadius)
        {
            raycastRadius = default;
            var dynamicCircleCollider = gs.WorldState.DynamicCircleCollider[id];
            if (dynamicCircleCollider != null)
            {
                raycastRadius = dynamicCircleCollider.Radius;
            }
            else
            {
                var dynamicBoxCollider = gs.WorldState.DynamicBoxCollider[id];
                if (dynamicBoxCollider != null)
                {
                    raycastRadius = dynamicBoxCollider.RaycastRadius;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Corrects movement speed due to possible intersections with other dynamic objects (players) 
        /// </summary>
        private void CircleRayCastSpeedCorrection(VoltBody targetBody, float deltaSeconds, float rayCastRadius)
        {
            // A zero or negative radius leaves the velocity as it was set.
            if (rayCastRadius <= 0)
                return;

            Vector2 movementVelocity = targetBody.LinearVelocity;
            Vector2 source = targetBody.Position;
            // The cast covers one tick of travel at the current velocity.
            Vector2 targetEnd = source + movementVelocity * deltaSeconds;
            Vector2 targetDir = targetEnd - source;
            VoltRayResult checkHitResult = _physicsWorld.CircleCast(source, targetDir, targetDir.magnitude, rayCastRadius, _collisionFilterDelegate);
            if (checkHitResult.Body == null)
                return;

            float speedFactor = movementVelocity.magnitude;

            // Example: a speed of 6 over 1/30 s covers 0.2, and a hit at 0.05 leaves 0.15 of
            // overshoot. In a head-on hit the normal is opposite the motion, so the dot is 1 and
            // the push is 0.15 * 30 = 4.5 per second, raised to 4.95 by the 1.1 factor. A velocity
            // of (6,0) becomes (1.05,0), which travels 0.035 this tick and stops short of the hit;
            // a glancing hit gives a smaller dot and keeps more of the motion.
            if (checkHitResult.Distance > 0)
            {
                float allowedTravelDist = speedFactor * deltaSeconds - checkHitResult.Distance;     //  distance to target colliders
                float angleMovDotNormal = Vector2.Dot(-movementVelocity.normalized, checkHitResult.Normal);         //  this allows to go along the collider
                float movementDistMinusNormal = allowedTravelDist * angleMovDotNormal / deltaSeconds;                //  projection distance onto the normal
                var offset = checkHitResult.Normal * movementDistMinusNormal * 1.1f;    //  1.1 коэффициент для более реалистичного отталкивания
                var correctedLinVelocity = movementVelocity + offset;
                if (speedFactor <= 0)     //  no target movement if the body is not moving
                    correctedLinVelocity = Vector2.zero;
                targetBody.LinearVelocity = correctedLinVelocity;
                return;
            }
            else    //  resolve situation when objects overlap - move interactive object along the line between target and interactive object
            {
                // A distance of 0 means the cast starts already overlapping. A raycast toward the
                // hit body's centre supplies a normal, and the velocity is set along it with
                // magnitude speed times one tick. If the raycast is not valid, the velocity is
                // left as assigned.
                targetEnd = checkHitResult.Body.Position;
                targetDir = targetEnd - source;
                var rayCastHitResult = _physicsWorld.RayCast(source, targetDir, targetDir.magnitude, _collisionFilterDelegate);
                if (rayCastHitResult.IsValid)
                {
                    targetBody.LinearVelocity = rayCastHitResult.Normal * speedFactor * deltaSeconds;
                }
            }
        }       
    }
}
