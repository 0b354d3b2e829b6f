/*
 * Creates a physics body for every PhysicsDynamicBody entity that has none yet, using the entity
 * id as the body's key. A dynamic circle collider takes precedence over a box collider. An entity
 * with neither gets no body and is checked again on the next run.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Physics;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class SpawnPhysicsDynamicsBodiesSystem : ExecutableSystem
    {
        private readonly PhysicsWorld _physicsWorld;

        public SpawnPhysicsDynamicsBodiesSystem(PhysicsWorld physicsWorld)
        {
            _physicsWorld = physicsWorld;
        }

        public override void Execute(GameState gs)
        {
            foreach (uint id in gs.WorldState.PhysicsDynamicBody.ComponentIds)
            {
                bool exists = _physicsWorld.HasBody(id);
                if (exists) continue;

                Transform t = gs.WorldState.Transform[id];
                CircleCollider cc = gs.WorldState.DynamicCircleCollider[id];
                if (cc != null)
                {
                    _physicsWorld.CreateDynamicCircle(t.Position, cc.Radius, id);
                    continue;
                }

                BoxCollider sc = gs.WorldState.DynamicBoxCollider[id];
                if (sc != null)
                {
                    // The physics world takes half extents, so a box of size (2,4) is created with
                    // (1,2).
                    var halfSize = sc.Size * 0.5f;
                    _physicsWorld.CreateDynamicSquare(t.Position, t.Angle, halfSize, id);
                }
            }
        }

        /// <summary>
        /// The avatar id is ignored; the per-avatar call runs the same full pass.
        /// </summary>
        public override void Execute(GameState gs, uint avatarId)
        {
            Execute(gs);
        }
    }
}
