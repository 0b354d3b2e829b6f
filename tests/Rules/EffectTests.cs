/*
 * Gives the human a weapon whose stats sit on the item instance rather than on the type, shoots a
 * running enemy once and follows the burning and slowing effects. The hit takes the shot's 40 and
 * halves the enemy's speed. Burn damage keeps coming until the burn ends about 30 ticks later, and
 * after that both health and speed stay put.
 */
using Aftermath.Common.Input;
using Volatile;
using Xunit;

namespace Tests.Rules
{
    public class EffectTests
    {
        [Fact]
        public void AHitWithABurningSlowingWeaponBurnsAndSlowsForTheirDurationsThenBothEnd()
        {
            var m = new SmallMatch(tune: rb =>
            {
                // The human holds a flamer whose stats sit on its instance, as the meta's items bring
                // them: the rifle's, and it sets fire (1 s, a tick each 0.2 s) and slows by half for 1 s.
                var flamer = rb.CreateEntity(41);
                // The instance entity 100 + Human is re-pointed from the rifle type to this type.
                // The modifier on it, at EquipmentInstance stage, repeats the rifle's stats
                // through ArmRifle.
                flamer.AddItemType("flamer", "primary_weapon");
                rb.ItemInstance[100 + SmallMatch.Human].ItemType = flamer;
                var wm = rb[100 + SmallMatch.Human].AddWeaponModifier();
                wm.Stage = Aftermath.Common.RuleBook.StatModifier.Stage.EquipmentInstance;
                SmallMatch.ArmRifle(wm);
                SmallMatch.Set(wm, "BurningEffectEnabled", 1);
                SmallMatch.Set(wm, "BurningEffectDuration", 1);
                SmallMatch.Set(wm, "BurningEffectTick", 0.2f);
                SmallMatch.Set(wm, "BurningEffectValue", 0.1f);
                SmallMatch.Set(wm, "SlowEffectEnabled", 1);
                SmallMatch.Set(wm, "SlowEffectDuration", 1);
                SmallMatch.Set(wm, "SlowEffectValue", -0.5f);
            });
            Assert.True(m.TickUntil(() => m[SmallMatch.Human].CurrentWeapon?.Weapon?.WeaponReady != null, 60));
            var enemy = m[SmallMatch.Enemy];
            enemy.Transform.Position = new Vector2(-3f, 0f);
            var run = m.Input(SmallMatch.Enemy);
            run.MovementMagnitude = MovementMagnitude.Run;
            run.MovementAngle = 0.2f;
            m.Tick();
            // 4 is the class RunSpeed, the speed before any slow.
            Assert.Equal(4f, enemy.Movement.Velocity.magnitude, 3);

            var input = m.Input(SmallMatch.Human);
            input.AimMagnitude = AimMagnitude.On;
            input.AimAngle = 0f;
            input.Buttons = Buttons.Shoot;
            input.ShotTargetId = SmallMatch.Enemy;
            Assert.True(m.TickUntil(() => enemy.Health.Hp < 100, 15));
            // Released at once so that later shots can't add to the damage being measured.
            input.Buttons = 0;
            int hitTick = m.Gs.Time;
            // 100 minus one rifle shot of 40; no burn tick has landed yet.
            Assert.Equal(60, enemy.Health.Hp);
            Assert.Single(m.Gs.WorldState.StaticBurningEffect.ComponentIds);
            Assert.Single(m.Gs.WorldState.StaticSlowingEffect.ComponentIds);

            m.Tick();
            // SlowEffectValue -0.5 scales the run speed: 4 x (1 - 0.5) = 2.
            Assert.Equal(2f, enemy.Movement.Velocity.magnitude, 3);

            // Burn ticks every 6 ticks until the 30-tick burn ends; the slow ends with it.
            Assert.True(m.TickUntil(() => m.Gs.WorldState.StaticBurningEffect.Count == 0, 40));
            // The 1 s burn is 30 ticks at the 30 ticks a second these checks assume, with two
            // ticks of slack.
            Assert.InRange(m.Gs.Time - hitTick, 30, 32);
            int burnt = 60 - enemy.Health.Hp;
            // A wide range: it only shows that some burn ticks landed and none of them killed.
            Assert.InRange(burnt, 5, 25);
            Assert.Equal(0, m.Gs.WorldState.StaticSlowingEffect.Count);
            m.Tick(10);
            // Losing no health in ten more ticks shows the burn has stopped, and a speed of 4
            // shows the slow is gone.
            Assert.Equal(60 - burnt, enemy.Health.Hp);
            Assert.Equal(4f, enemy.Movement.Velocity.magnitude, 3);
        }
    }
}
