/*
 * Adds one map object per test through the tune callback and checks its rules. A shot barrel
 * explodes, hurts whoever stands near it with damage falling off over distance, and comes back. A
 * beacon is captured only while no enemy shares it. An ammo power-up adds reserve when run over
 * and returns after its respawn time.
 */
using Aftermath.Common.Input;
using Volatile;
using Xunit;

namespace Tests.Rules
{
    public class MapObjectTests
    {
        /// <summary>
        /// Entity ids kept apart from those SmallMatch already uses: 1, 5, 10 to 13, 20, 30, 40,
        /// and 100 plus a client id.
        /// </summary>
        private const uint Barrel = 60, PowerUp = 61, Beacon = 62;

        [Fact]
        public void AShotBarrelExplodesDamagingWhoStandsNearAndComesBackAfterItsRespawnTime()
        {
            var m = new SmallMatch(tune: rb =>
            {
                var barrel = rb.CreateEntity(Barrel).AddExplosiveBarrelStats(new Vector2(-2.5f, 0f), 0.5f, 1f);
                // Below the rifle's 40 a shot, so a single hit destroys the barrel.
                barrel.Health = 30;
                barrel.DamageRadius = 3f;
                barrel.MaxDamage = 50;
                barrel.MinDamage = 10;
                barrel.RespawnTime = 1f;
            });
            Assert.True(m.TickUntil(() => m[SmallMatch.Human].CurrentWeapon?.Weapon?.WeaponReady != null, 60));
            Assert.NotNull(m.Gs.WorldState.ExplosiveBarrel[Barrel]);
            var enemy = m[SmallMatch.Enemy];
            enemy.Transform.Position = new Vector2(-2.5f, 1.5f);
            var input = m.Input(SmallMatch.Human);
            input.AimMagnitude = AimMagnitude.On;
            input.AimAngle = 0f;
            input.Buttons = Buttons.Shoot;
            // Aims the shot at the barrel rather than at a character.
            input.ShotTargetId = Barrel;

            Assert.True(m.TickUntil(() => m.Gs.WorldState.ExplosiveBarrel[Barrel] == null, 15));
            input.Buttons = 0;
            // Gives the explosion's damage time to land after the barrel has gone.
            m.Tick(2);
            // Half the radius away: halfway between the most and the least damage.
            Assert.Equal(70, enemy.Health.Hp);
            // The shooter at (-6, 0) is 3.5 away, beyond the 3 radius.
            Assert.Equal(100, m[SmallMatch.Human].Health.Hp);

            // A 1 s RespawnTime is 30 ticks; 35 leaves slack.
            Assert.True(m.TickUntil(() => m.Gs.WorldState.ExplosiveBarrel[Barrel] != null, 35));
            // The barrel returns with its full Health of 30.
            Assert.Equal(30, m[Barrel].Health.Hp);
        }

        [Fact]
        public void ABeaconHeldAloneForItsCaptureTimeGoesToTheHoldersTeam()
        {
            var m = new SmallMatch(tune: rb => rb.CreateEntity(Beacon).AddBeaconStats("b", 1, new Vector2(-6f, 0f), 1.5f));
            // Waits for the beacon and for the human's spawn at (-6, 0), which is the beacon's own
            // position.
            Assert.True(m.TickUntil(() => m.Gs.WorldState.Beacon[Beacon] != null && m[SmallMatch.Human].Health != null, 10));
            var beacon = m.Gs.WorldState.Beacon[Beacon];
            // 0 means no team holds it.
            Assert.Equal(0u, beacon.TeamId);

            // An enemy inside as well contests it: no progress.
            m[SmallMatch.Enemy].Transform.Position = new Vector2(-5f, 0f);
            // Forty ticks without a change show that the contest holds back capture.
            m.Tick(40);
            Assert.Equal(0u, beacon.TeamId);

            // The same out-of-the-way spot the bot test uses, far from the beacon.
            m[SmallMatch.Enemy].Transform.Position = new Vector2(6f, 5f);
            Assert.True(m.TickUntil(() => beacon.TeamId != 0, 40));
            // Team 10 is the human's team.
            Assert.Equal(10u, beacon.TeamId);
        }

        [Fact]
        public void WhoRunsOverAnAmmoPowerUpGetsItsShareOfReserveAndItComesBackAfterItsRespawnTime()
        {
            var m = new SmallMatch(tune: rb =>
            {
                // Runs after Fill's ArmRifle, so the rifle type starts with a reserve of 10
                // instead of 30, while MaxAmmoReserve stays 30.
                SmallMatch.Set(rb.WeaponModifier[40], "InitialAmmoReserve", 10);
                rb.CreateEntity(PowerUp).AddAmmoPowerUpStats(Aftermath.Common.RuleBook.WeaponSlot.Primary, 0.5f,
                    new Vector2(-4f, 0f), 0.5f, 0f, 2f);
            });
            var human = m[SmallMatch.Human];
            Assert.True(m.TickUntil(() => human.CurrentWeapon?.Weapon?.WeaponReady != null, 60));
            var ammo = human.CurrentWeapon.Weapon.WeaponAmmo;
            Assert.Equal(10, ammo.AmmoInReserve);
            Assert.NotNull(m.Gs.WorldState.AmmoPowerUp[PowerUp]);

            var input = m.Input(SmallMatch.Human);
            input.MovementMagnitude = MovementMagnitude.Run;
            // The human runs from the spawn at (-6, 0) towards the power-up at (-4, 0).
            input.MovementAngle = 0f;
            Assert.True(m.TickUntil(() => m.Gs.WorldState.AmmoPowerUp[PowerUp] == null, 30));
            int pickTick = m.Gs.Time;
            input.MovementMagnitude = MovementMagnitude.Stop;
            m.Tick(2);
            // Moved off the power-up's spot so that it is not picked up again the moment it
            // returns.
            human.Transform.Position = new Vector2(-6f, 3f);
            // Half of the 30 reserve at most.
            Assert.Equal(25, ammo.AmmoInReserve);

            Assert.True(m.TickUntil(() => m.Gs.WorldState.AmmoPowerUp[PowerUp] != null, 70));
            // A 2 s respawn at 30 ticks a second, counted from the pickup.
            Assert.InRange(m.Gs.Time - pickTick, 59, 62);
        }
    }
}
