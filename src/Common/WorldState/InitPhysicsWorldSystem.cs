/*
 * Registers the rulebook's static circle and box colliders with the physics world on the first
 * Execute and does nothing afterwards. Both Execute overloads share this path, and the
 * _initialized flag keeps the bodies from being created a second time.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;
using Aftermath.Common.Physics;

namespace Aftermath.Common.WorldState
{
    public sealed class InitPhysicsWorldSystem : ExecutableSystem
    {
        private readonly PhysicsWorld _physicsWorld;
        private bool _initialized;

        public InitPhysicsWorldSystem(PhysicsWorld physicsWorld)
        {
            _physicsWorld = physicsWorld;
        }

        public override void Execute(GameState gs)
        {
            if (_initialized)
            {
                return;
            }

            foreach (var staticCircleCollider in gs.RuleBook.StaticCircleCollider)
            {
                var transform = gs.RuleBook.Transform[staticCircleCollider.Key];
                var staticCollider = staticCircleCollider.Value;
                _physicsWorld.CreateStaticCircle(transform.Position, staticCollider.Radius, staticCircleCollider.Key);
            }

            foreach(var staticBoxCollider in gs.RuleBook.StaticBoxCollider)
            {
                var transform = gs.RuleBook.Transform[staticBoxCollider.Key];
                var staticCollider = staticBoxCollider.Value;
                // The box size is halved into an extent: a 4 by 2 box becomes an extent of 2 by 1
                // around its position.
                var extent = staticCollider.Size * 0.5f;
                _physicsWorld.CreateStaticSquare(transform.Position, transform.Angle, extent, staticBoxCollider.Key);
            }
            _initialized = true;
        }

        public override void Execute(GameState gs, uint avatarId) => Execute(gs);
    }
}
