using Volatile;
using Xunit;

namespace Tests.Rules
{
    public class BotTests
    {
        [Fact]
        public void ABotWalksAroundTheWallTowardsItsTargetAndShootsIt()
        {
            var m = new SmallMatch(botsEnabled: true);
            Assert.True(m.TickUntil(() => m[SmallMatch.Bot].CurrentWeapon?.Weapon?.WeaponReady != null, 60));
            // The bot's teammate (a human who sends nothing) stands aside; the target is behind the wall.
            m[SmallMatch.Enemy].Transform.Position = new Vector2(6f, 5f);
            var bot = m[SmallMatch.Bot];
            var human = m[SmallMatch.Human];
            var passedTheWall = false;
            for (var i = 0; i < 300 && human.Health.Hp == 100; i++)
            {
                m.Tick();
                var p = bot.Transform.Position;
                Assert.False(System.Math.Abs(p.x) < 0.9f && System.Math.Abs(p.y) < 3.4f, $"inside the wall at {p.x},{p.y}");
                passedTheWall |= p.x < -0.5f;
            }

            Assert.Equal(SmallMatch.Human, bot.AiBattleData.HuntTarget);
            Assert.True(passedTheWall);
            Assert.True(human.Health.Hp < 100);
            Assert.Equal(100, m[SmallMatch.Enemy].Health.Hp);
        }
    }
}
