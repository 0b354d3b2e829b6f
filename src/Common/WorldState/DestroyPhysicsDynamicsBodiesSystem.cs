using Aftermath.Common.ECS;
using Aftermath.Common.Physics;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// Removes the physics bodies of entities that no longer have a dynamic body component.
    /// </summary>
    public sealed class DestroyPhysicsDynamicsBodiesSystem : ExecutableSystem
    {
        private readonly PhysicsWorld _physicsWorld;

        public DestroyPhysicsDynamicsBodiesSystem(PhysicsWorld physicsWorld)
        {
            _physicsWorld = physicsWorld;
        }

        public override void Execute(GameState gs)
        {
            _physicsWorld.RemoveOrphanedDynamicBodies(gs.WorldState);
        }

        public override void Execute(GameState gs, uint avatarId) => Execute(gs);
    }
}
