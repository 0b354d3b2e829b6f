/*
 * Checks whether an aimer can hit a target with a cone-and-range test followed by a physics ray
 * cast. ValidateTargetAvailability returns a numeric code: 0 for success, 1 for no target, 3 for
 * friendly, 4 for no transform, 5 for out of range, 6 for outside the cone, 7 for no hit or a
 * static hit, and 8 for some other body hit first. ValidateTargetAvailabilityInLine runs the same
 * checks but returns the id of the first valid body hit, or 0. The ray filter reads the game state
 * and aimer id from fields that both methods set just before casting.
 */
using Aftermath.Common.Extensions;
using Aftermath.Common.Physics;
using Volatile;
using Vector2 = Volatile.Vector2;

namespace Aftermath.Common.WorldState
{
    public sealed class TargetValidator
    {
        private readonly PhysicsWorld _physics;
        private readonly bool _ignoreInvisible;
        private readonly bool _ignoreInvincible;
        /// <summary>
        /// Built once in the constructor and passed to every RayCast, so the filter always reads
        /// the current _gameState and _aimerId.
        /// </summary>
        private readonly Volatile.VoltBodyFilter _raycastFilter;
        /// <summary>
        /// Per-call state for RaycastFilter. It is only meaningful during a RayCast started by one
        /// of the two public methods.
        /// </summary>
        private GameState _gameState;
        private uint _aimerId;

        public TargetValidator(PhysicsWorld physics, bool ignoreInvisible, bool ignoreInvincible)
        {
            _physics = physics;
            _ignoreInvisible = ignoreInvisible;
            _ignoreInvincible = ignoreInvincible;
            _raycastFilter = RaycastFilter;
        }

        public int ValidateTargetAvailability(GameState gs, Entity targetEntity, Entity aimerEntity, int ticksBehind,
            float angle, float distance, Vector2 aimDirection, bool throughPassage)
        {
            if (targetEntity == null)
                return 1;
            if (GameStateExtensions.AreFriendly(gs, aimerEntity.Id, targetEntity.Id))
                return 3;
            Transform targetTransform = targetEntity.Transform;
            if (targetTransform == null)
                return 4;
            Vector2 startPoint = aimerEntity.Transform.Position;
            Vector2 endVector = targetTransform.Position - startPoint;
            if (!ValidateDistance(distance, endVector))
                return 5;
            if (!ValidateAngle(angle, endVector, aimDirection))
                return 6;
            _gameState = gs;
            _aimerId = aimerEntity.Id;
            // Bodies that RaycastFilter rejects are passed over, so friendly, non-character and
            // optionally invisible or invincible bodies do not stop the ray.
            VoltRayResult hit = _physics.RayCast(startPoint, endVector, distance, _raycastFilter, ticksBehind);
            // Bodies without a PhysicsDynamicBody component pass the filter. A static one hit
            // first, such as a wall, blocks the shot.
            if (!hit.IsValid || hit.Body.IsStatic)
                return 7;
            // With throughPassage set, hitting any other valid body still counts as success.
            if (!throughPassage && (uint) hit.Body.UserData != targetEntity.Id)
                return 8;
            return 0;
        }

        public uint ValidateTargetAvailabilityInLine(GameState gs, Entity targetEntity, Entity aimerEntity,
            int ticksBehind, float angle, float distance, Vector2 aimDirection)
        {
            if (targetEntity == null)
                return 0;
            if (GameStateExtensions.AreFriendly(gs, aimerEntity.Id, targetEntity.Id))
                return 0;
            Transform targetTransform = targetEntity.Transform;
            if (targetTransform == null)
                return 0;
            Vector2 startPoint = aimerEntity.Transform.Position;
            Vector2 endVector = targetTransform.Position - startPoint;
            if (!ValidateDistance(distance, endVector))
                return 0;
            if (!ValidateAngle(angle, endVector, aimDirection))
                return 0;
            _gameState = gs;
            _aimerId = aimerEntity.Id;
            VoltRayResult hit = _physics.RayCast(startPoint, endVector, distance, _raycastFilter, ticksBehind);
            if (!hit.IsValid || hit.Body.IsStatic)
                return 0;
            // Returns whichever valid body the ray hit first, which may differ from targetEntity.
            return (uint) hit.Body.UserData;
        }

        private static bool ValidateAngle(float aimingAngle, Vector2 targetVector, Vector2 aimDirection)
        {
            float absoluteAngle = targetVector.CalculateAbsoluteAngleInDegrees(aimDirection);
            // The configured angle is the full cone width, so a 30 degree cone accepts targets up
            // to 15 degrees off the aim direction.
            bool validate = absoluteAngle <= aimingAngle / 2;
            return validate;
        }

        private static bool ValidateDistance(float shotDistance, Vector2 targetVector)
        {
            // Compares squared lengths and is strict. With a range of 10, a target at (6,8) has
            // 100, which is not below 100, so it fails.
            return targetVector.sqrMagnitude < shotDistance * shotDistance;
        }

        private bool RaycastFilter(VoltBody body)
        {
            var id = (uint) body.UserData;
            PhysicsDynamicBody physBody = _gameState.WorldState.PhysicsDynamicBody[id];
            if (physBody == null)
                return true;
            // Dynamic bodies outside the Character and ExplosiveBarrel layers are passed through
            // rather than blocking the ray.
            if ((physBody.CollisionLayer & (CollisionLayer.Character | CollisionLayer.ExplosiveBarrel)) == 0)
                return false;
            if (GameStateExtensions.AreFriendly(_gameState, _aimerId, id))
                return false;
            if (_ignoreInvisible)
            {
                Invisible invisible = _gameState.WorldState.Invisible[id];
                if (invisible != null)
                    return false;
            }

            if (_ignoreInvincible)
            {
                bool invincible = _gameState.WorldState.Invincibility[id] != null;
                if (invincible)
                    return false;
            }

            return true;
        }
    }
}
