/*
 * Builds a physics world with a circle and a square on the positive x axis and casts rays from the
 * origin along that axis. It checks which body is hit first, that a shorter cast distance misses,
 * and that the body filter can skip the nearer body.
 */
using Aftermath.Common.Physics;
using Volatile;
using Xunit;

namespace Tests.Common
{
    public class PhysicsWorldTests
    {
        [Fact]
        public void RayCastHitsTheNearerBodyAndMissesPastItsDistance()
        {
            var world = new PhysicsWorld(1f / 30f);
            // The square has user data 1 and the circle user data 2; the hits below are told apart
            // by that value.
            world.CreateStaticSquare(new Vector2(10f, 0f), 0f, new Vector2(1f, 1f), 1);
            world.CreateStaticCircle(new Vector2(5f, 0f), 1f, 2);

            var hit = world.RayCast(Vector2.zero, new Vector2(1f, 0f), 20f, body => true, 0);
            Assert.True(hit.IsValid);
            Assert.Equal(2u, (uint) hit.Body.UserData);
            // The circle of radius 1 centred at x = 5 is first met at x = 4, so the distance is 4
            // and the normal faces back along -x.
            Assert.Equal(4f, hit.Distance, 3);
            Assert.Equal(new Vector2(-1f, 0f), hit.Normal);

            var past = world.RayCast(Vector2.zero, new Vector2(1f, 0f), 3.5f, body => true, 0);
            // The cast stops at 3.5, short of the circle's face at 4, so nothing is hit.
            Assert.False(past.IsValid);

            var filtered = world.RayCast(Vector2.zero, new Vector2(1f, 0f), 20f, body => (uint) body.UserData != 2, 0);
            Assert.Equal(1u, (uint) filtered.Body.UserData);
            // The square is first met at x = 9 with its centre at 10, so the size (1, 1) given to
            // CreateStaticSquare acts as half-extents.
            Assert.Equal(9f, filtered.Distance, 3);
        }
    }
}
