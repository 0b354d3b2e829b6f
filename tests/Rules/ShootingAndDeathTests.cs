/*
 * Checks the combat rules on a small match: damage from shots, kills, assists, the precision
 * bonus, respawning and invincibility during the countdown. Each test builds a SmallMatch, can
 * change its config through the tune callback, and ticks until the weapons are ready. It then sets
 * a player's input fields and ticks, with a bounded TickUntil, until health, score or components
 * change. The numbers these tests expect are 100 health and 40 damage per plain shot, so a third
 * shot kills.
 */
using System.Linq;
using Aftermath.Common.Input;
using Volatile;
using Xunit;

namespace Tests.Rules
{
    public class ShootingAndDeathTests
    {
        [Fact]
        public void ShotsLowerTheEnemysHealthTheKillIsScoredAndTheDeadRespawnsAfterTheReviveTime()
        {
            var m = new SmallMatch();
            // The null-conditional checks cover the ticks before the avatar and its weapon exist;
            // TickUntil returns false if the condition isn't met within 60 ticks.
            Assert.True(m.TickUntil(() => m[SmallMatch.Human].CurrentWeapon?.Weapon?.WeaponReady != null, 60));
            var enemy = m[SmallMatch.Enemy];
            // Aim angle 0 points along +x, and the enemy stands on that line.
            enemy.Transform.Position = new Vector2(-3f, 0f);
            var input = m.Input(SmallMatch.Human);
            input.AimMagnitude = AimMagnitude.On;
            input.AimAngle = 0f;
            input.Buttons = Buttons.Shoot;
            input.ShotTargetId = SmallMatch.Enemy;

            // A first hit takes 40 of the 100 health, which leaves 60.
            Assert.True(m.TickUntil(() => enemy.Health == null || enemy.Health.Hp < 100, 15));
            Assert.Equal(60, enemy.Health.Hp);

            // The third shot of 40 kills: the kill goes to the shooter, the death to the victim.
            Assert.True(m.TickUntil(() => enemy.Health == null, 30));
            // The death tick is saved so the respawn time can be checked against it.
            int deathTick = m.Gs.Time;
            // Single also proves that exactly one kill was recorded.
            var kill = m.Gs.WorldState.Kill.ComponentValues.Single();
            Assert.Equal(SmallMatch.Human, kill.Source.Id);
            Assert.Equal(SmallMatch.Enemy, kill.Target.Id);
            Assert.Equal(1u, m[SmallMatch.Human].Score.Kills);
            Assert.Equal(1u, enemy.Score.Deaths);

            // Destroyed at once: no body, no weapon (the position stays, where it fell); a spawn is requested for after the revive time.
            Assert.Null(enemy.DynamicCircleCollider);
            Assert.Null(enemy.CurrentWeapon);
            Assert.Null(m.Gs.WorldState.Weapon[SmallMatch.Enemy + 100]);
            // The respawn is due 30 ticks after the death.
            Assert.Equal(deathTick + 30, enemy.RequestAvatarSpawn.Time);

            // Shooting stops so the respawned enemy isn't hit again.
            input.Buttons = 0;
            // After 29 ticks it is still dead, and it comes back within the next 3, around
            // deathTick + 30.
            m.Tick(29);
            Assert.Null(enemy.DynamicCircleCollider);
            Assert.True(m.TickUntil(() => enemy.Health != null, 3));
            Assert.Equal(100, enemy.Health.Hp);
            // It respawns at (6, 0), not where it fell.
            Assert.Equal(new Vector2(6f, 0f), enemy.Transform.Position);
            Assert.True(m.TickUntil(() => enemy.CurrentWeapon?.Weapon?.WeaponReady != null, 30));
            Assert.Equal(1u, enemy.Score.Deaths);
        }

        [Fact]
        public void WhoHurtTheVictimBeforeAnotherKilledItGetsOneAssist()
        {
            // The bot's seat is a second human of the first team, standing beside the first.
            var m = new SmallMatch(tune: rb =>
            {
                rb.Client[SmallMatch.Bot].Team = rb[10];
                rb.Client[SmallMatch.Bot].IsBot = false;
            });
            Assert.True(m.TickUntil(() => m[SmallMatch.Bot].CurrentWeapon?.Weapon?.WeaponReady != null
                                          && m[SmallMatch.Human].CurrentWeapon?.Weapon?.WeaponReady != null, 60));
            m[SmallMatch.Bot].Transform.Position = new Vector2(-6f, 1.2f);
            var enemy = m[SmallMatch.Enemy];
            enemy.Transform.Position = new Vector2(-3f, 0.6f);

            // Two shots of 40 leave 100 - 80 = 20, so the human's single shot then kills.
            Shoot(m, SmallMatch.Bot, 2);
            Assert.Equal(20, enemy.Health.Hp);
            Shoot(m, SmallMatch.Human, 1);
            Assert.Null(enemy.Health);
            // One more tick is run before the scores are read.
            m.Tick();

            Assert.Equal(1u, m[SmallMatch.Human].Score.Kills);
            Assert.Equal(0u, m[SmallMatch.Human].Score.Assists);
            Assert.Equal(0u, m[SmallMatch.Bot].Score.Kills);
            // The teammate who only did damage gets the assist, and the killer gets none.
            Assert.Equal(1u, m[SmallMatch.Bot].Score.Assists);
        }

        [Fact]
        public void AHitInsideThePrecisionConeButOffTheAimLineGetsTheBonus()
        {
            // A 60 degree precision cone reaches 30 degrees either side; the enemy stands 25 degrees off the aim line.
            var m = new SmallMatch(tune: rb =>
            {
                var wm = rb[40].WeaponModifier;
                // An aim assist cone wider than the 25 degree offset, so that the aimed-off shot
                // still reaches the enemy.
                SmallMatch.Set(wm, "AimingAssistConeAngle", 90);
                SmallMatch.Set(wm, "PrecisionBonusEnabled", 1);
                SmallMatch.Set(wm, "PrecisionBonusConeAngle", 60);
                // 40 × 1.5 = 60 damage, so health goes from 100 to 40 at the check below.
                SmallMatch.Set(wm, "PrecisionBonusDmgModifier", 1.5f);
            });
            Assert.True(m.TickUntil(() => m[SmallMatch.Human].CurrentWeapon?.Weapon?.WeaponReady != null, 60));
            var enemy = m[SmallMatch.Enemy];
            var off = 25 * System.Math.PI / 180;
            // The enemy is 4 units from (-6, 0) at 25 degrees: about (-6 + 3.625, 1.690) =
            // (-2.375, 1.690), while the aim stays at angle 0.
            enemy.Transform.Position = new Vector2(-6f + 4f * (float) System.Math.Cos(off), 4f * (float) System.Math.Sin(off));
            var input = m.Input(SmallMatch.Human);
            input.AimMagnitude = AimMagnitude.On;
            input.AimAngle = 0f;
            m.Tick(10);
            input.Buttons = Buttons.Shoot;
            input.ShotTargetId = SmallMatch.Enemy;

            Assert.True(m.TickUntil(() => enemy.Health.Hp < 100, 15));
            Assert.Equal(40, enemy.Health.Hp);
        }

        [Fact]
        public void AnAvatarSpawnedDuringTheCountdownStaysInvincibleUntilItEnds()
        {
            // With a 3 second countdown, the test expects invincibility at tick 89 and none after
            // the next tick.
            var m = new SmallMatch(tune: rb => rb.MatchConfig[1].CountdownSeconds = 3);
            var enemy = m[SmallMatch.Enemy];
            Assert.True(m.TickUntil(() => enemy.Health != null, 10));
            Assert.True(m.TickUntil(() => m.Gs.Time == 89, 100));
            Assert.NotNull(enemy.Invincibility);
            m.Tick();
            Assert.Null(enemy.Invincibility);
        }

        /// <summary>
        /// Aims the shooter straight at the enemy with atan2 and holds Shoot until the enemy has
        /// lost 40 per shot or died. Then it releases the buttons and the aim, so the next
        /// shooter's hits aren't mixed with these.
        /// </summary>
        private static void Shoot(SmallMatch m, uint shooter, int shots)
        {
            var enemy = m[SmallMatch.Enemy];
            var input = m.Input(shooter);
            var aim = m[shooter].Transform.Position;
            input.AimMagnitude = AimMagnitude.On;
            input.AimAngle = (float) System.Math.Atan2(enemy.Transform.Position.y - aim.y, enemy.Transform.Position.x - aim.x);
            input.ShotTargetId = SmallMatch.Enemy;
            input.Buttons = Buttons.Shoot;
            int hp = enemy.Health.Hp;
            // For example, with 2 shots at 100 health it waits until health is at or below 20; a
            // lethal shot ends the wait because Health becomes null.
            Assert.True(m.TickUntil(() => enemy.Health == null || enemy.Health.Hp <= hp - 40 * shots, 30));
            input.Buttons = 0;
            input.AimMagnitude = AimMagnitude.Off;
        }
    }
}
