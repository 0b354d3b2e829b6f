/*
 * Gives the class invisibility and checks that a shot reveals the ghost and makes it aimable.
 * About a second later (30 ticks, from InvisibilityCooldownTime 1), it must hide again.
 */
using Aftermath.Common.Input;
using Xunit;

namespace Tests.Rules
{
    public class GhostTests
    {
        [Fact]
        public void AGhostHidesShowsItselfWhenItShootsAndHidesAgainAfterTheCooldown()
        {
            var m = new SmallMatch(tune: rb =>
            {
                var cm = rb.CharacterModifier[30];
                SmallMatch.Set(cm, "Invisible", 1);
                SmallMatch.Set(cm, "ExitFromInvisibilityTime", 0.2f);
                SmallMatch.Set(cm, "InvisibilityCooldownTime", 1);
            });
            var ghost = m[SmallMatch.Human];
            Assert.True(m.TickUntil(() => ghost.CurrentWeapon?.Weapon?.WeaponReady != null && ghost.Invisible != null, 60));
            // While hidden, the ghost has no Aimable component.
            Assert.Null(ghost.Aimable);

            var input = m.Input(SmallMatch.Human);
            input.Buttons = Buttons.Shoot;
            m.Tick();
            input.Buttons = 0;
            int shotTick = m.Gs.Time;
            Assert.NotNull(ghost.GhostAbilityLock);
            // ExitFromInvisibilityTime 0.2 s is 6 ticks, well inside 10.
            Assert.True(m.TickUntil(() => ghost.Invisible == null, 10));
            Assert.NotNull(ghost.Aimable);
            Assert.True(m.TickUntil(() => ghost.Invisible != null, 40));
            // A 1 s cooldown at 30 ticks a second, counted from the shot, with slack.
            Assert.InRange(m.Gs.Time - shotTick, 29, 32);
        }
    }
}
