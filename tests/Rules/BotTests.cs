/*
 * Runs SmallMatch with bots enabled. One test checks that a lone bot finds a way round the central
 * wall to its target and shoots it. The other makes every client a bot, lets them fight for 900
 * ticks and checks that kills on one side match deaths on the other.
 */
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
            // Stops at the human's first damage, or after 300 ticks.
            for (var i = 0; i < 300 && human.Health.Hp == 100; i++)
            {
                m.Tick();
                var p = bot.Transform.Position;
                // The wall's half-size of 0.5 x 3, widened by 0.4. That is less than the 0.5
                // collider radius, so a bot touching the wall passes but one overlapping it by
                // more than 0.1 fails.
                Assert.False(System.Math.Abs(p.x) < 0.9f && System.Math.Abs(p.y) < 3.4f, $"inside the wall at {p.x},{p.y}");
                // An x below -0.5 is past the wall's far face, on the target's side.
                passedTheWall |= p.x < -0.5f;
            }

            Assert.Equal(SmallMatch.Human, bot.AiBattleData.HuntTarget);
            Assert.True(passedTheWall);
            Assert.True(human.Health.Hp < 100);
            // The teammate moved aside must not have been shot.
            Assert.Equal(100, m[SmallMatch.Enemy].Health.Hp);
        }

        [Fact]
        public void BotsOnBothSidesFightOnThroughDeathsAndRespawnsAndTheScoresAgree()
        {
            var m = new SmallMatch(botsEnabled: true, tune: rb =>
            {
                // With these two flags set, every client in the match is a bot.
                rb.Client[SmallMatch.Human].IsBot = true;
                rb.Client[SmallMatch.Enemy].IsBot = true;
            });
            m.Tick(900);

            var a = m[SmallMatch.Human].Score;
            var b1 = m[SmallMatch.Enemy].Score;
            var b2 = m[SmallMatch.Bot].Score;
            Assert.True(a.Kills > 0 && b1.Kills + b2.Kills > 0);
            // This and the next check hold only if each death is credited as a kill to the other
            // team.
            Assert.Equal(a.Kills, b1.Deaths + b2.Deaths);
            Assert.Equal(a.Deaths, b1.Kills + b2.Kills);
        }
    }
}
