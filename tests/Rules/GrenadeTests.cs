/*
 * Throws grenades in SmallMatch by holding Grenade until one is in hand, then switching to
 * ThrowingGrenade. The first test follows a damaging grenade's arc and its explosion beside the
 * enemy. The second switches the class to heal mode and checks that the pool left behind heals the
 * thrower but not the enemy, then disappears.
 */
using System.Linq;
using Aftermath.Common.Input;
using Volatile;
using Xunit;

namespace Tests.Rules
{
    public class GrenadeTests
    {
        [Fact]
        public void AThrownGrenadeFliesExplodesAndDamagesTheEnemyNearIt()
        {
            var m = new SmallMatch();
            Assert.True(m.TickUntil(() => m[SmallMatch.Human].CurrentWeapon?.Weapon?.WeaponReady != null, 60));
            var enemy = m[SmallMatch.Enemy];
            enemy.Transform.Position = new Vector2(-1.5f, 0f);
            var human = m[SmallMatch.Human];
            var input = m.Input(SmallMatch.Human);
            input.AimMagnitude = AimMagnitude.On;
            input.AimAngle = 0f;
            // Halfway along the throw range. The 3.5 to 5.5 check below is centred on 4.5 = 1 +
            // 0.5 x (8 - 1), using SmallMatch's MinThrowDistance and MaxThrowDistance, so from x =
            // -6 it lands near the enemy at x = -1.5.
            input.AimMagnitudeCompressed = 0.5f;
            input.Buttons = Buttons.Grenade;
            Assert.True(m.TickUntil(() => human.GrenadeInHand != null, 30));

            input.Buttons = Buttons.ThrowingGrenade;
            Assert.True(m.TickUntil(() => m.Gs.WorldState.Grenade.Count > 0, 30));
            input.Buttons = 0;
            var grenadeId = m.Gs.WorldState.Grenade.ComponentIds.Single();
            var grenade = m[grenadeId];
            Assert.Equal(SmallMatch.Human, grenade.Grenade.Owner.Id);

            // It rises, falls back to the floor ahead, short of the wall, and explodes on its timer.
            var start = grenade.Transform.Position;
            var last = start;
            float top = 0f;
            // 90 ticks leaves room past the 2 s GrenadeExplosingTime.
            for (var i = 0; i < 90 && m.Gs.WorldState.Grenade[grenadeId] != null; i++)
            {
                // Read before each tick, so after the loop this holds the grenade's last position
                // before it was removed.
                last = grenade.Transform.Position;
                top = System.Math.Max(top, grenade.GrenadeMovement.Height);
                m.Tick();
            }

            Assert.Null(m.Gs.WorldState.Grenade[grenadeId]);
            // Higher than StartingHeight 1.5, so the grenade rose before falling.
            Assert.True(top > 1.5f);
            Assert.InRange(last.x - start.x, 3.5f, 5.5f);
            // Inside radius 3, the damage runs from 30 down to 10, so the enemy loses between 1
            // and 30.
            Assert.True(enemy.Health.Hp < 100 && enemy.Health.Hp >= 70, "hp " + enemy.Health.Hp);
            // The thrower, about 4.5 away, is outside the radius.
            Assert.Equal(100, human.Health.Hp);
            // The throw started the class's grenade cooldown.
            Assert.True(human.GrenadeCooldown.EndTime > 0);
        }

        [Fact]
        public void AHealingGrenadeLeavesAPoolThatHealsTheThrowerEachSecondButNotTheEnemyThenGoes()
        {
            var m = new SmallMatch(tune: rb =>
            {
                var cm = rb.CharacterModifier[30];
                SmallMatch.Set(cm, "GrenadeExplosingDamageMode", 0);
                SmallMatch.Set(cm, "GrenadeHealMode", 1);
                SmallMatch.Set(cm, "GrenadeHealLifetime", 2);
                SmallMatch.Set(cm, "GrenadeHealStrength", 20);
            });
            Assert.True(m.TickUntil(() => m[SmallMatch.Human].CurrentWeapon?.Weapon?.WeaponReady != null, 60));
            var human = m[SmallMatch.Human];
            var enemy = m[SmallMatch.Enemy];
            // Both start at 40 so that healing has room to show.
            human.Health.Hp = 40;
            enemy.Health.Hp = 40;
            enemy.Transform.Position = new Vector2(-5f, 1.5f);
            var input = m.Input(SmallMatch.Human);
            input.AimMagnitude = AimMagnitude.On;
            input.AimAngle = 0f;
            // A short throw, about 1 + 0.15 x 7 = 2 m ahead by the same rule, so the pool lands
            // near the thrower.
            input.AimMagnitudeCompressed = 0.15f;
            input.Buttons = Buttons.Grenade;
            Assert.True(m.TickUntil(() => human.GrenadeInHand != null, 30));
            input.Buttons = Buttons.ThrowingGrenade;
            // Up to 120 ticks, to cover the throw plus the 2 s fuse.
            Assert.True(m.TickUntil(() => m.Gs.WorldState.HealingPool.Count > 0, 120));
            input.Buttons = 0;

            Assert.True(m.TickUntil(() => m.Gs.WorldState.HealingPool.Count == 0, 70));
            // 40 + 20 x 2: one heal of GrenadeHealStrength for each second of the 2 s
            // GrenadeHealLifetime.
            Assert.Equal(80, human.Health.Hp);
            Assert.Equal(40, enemy.Health.Hp);
        }
    }
}
