/*
 * Copies the ECS transform of every PhysicsDynamicBody entity into its physics body, keyed by
 * entity id. Each such entity is expected to have a Transform.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Physics;

namespace Aftermath.Common.WorldState
{
    public sealed class UpdatePhysicsTransformsSystem : ExecutableSystem
    {
        private readonly PhysicsWorld _physicsWorld;

        public UpdatePhysicsTransformsSystem(PhysicsWorld physicsWorld)
        {
            _physicsWorld = physicsWorld;
        }

        public override void Execute(GameState gs)
        {
            foreach (uint id in gs.WorldState.PhysicsDynamicBody.ComponentIds)
            {
                Transform t = gs.WorldState.Transform[id];
                _physicsWorld.UpdateBody(id, t.Position, t.Angle);
            }
        }

        /// <summary>
        /// The per-avatar call runs the same full pass and ignores the avatar id.
        /// </summary>
        public override void Execute(GameState gs, uint avatarId)
        {
            Execute(gs);
        }
    }
}
