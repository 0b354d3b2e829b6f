using Aftermath.Common.ECS;
using Aftermath.Common.WorldState.FloatingMessages;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// A ghost hides while it can: shooting or being hit shows it for ExitFromInvisibilityTime
    /// and locks the ability for InvisibilityCooldownTime; when the lock is gone it hides again.
    /// While spawn protection lasts it stays as it is: the end of the protection makes it aimable.
    /// </summary>
    public sealed class GhostSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (var kvp in gs.WorldState.Ghost)
            {
                var e = gs.WorldState[kvp.Key];
                var stats = e.CharacterStats;
                if (stats == null || e.Health == null)
                {
                    e.DelInvisible();
                    continue;
                }

                var revealed = e.ShootRequest != null || e.Health.LastDamageTime == gs.Time || e.GrenadeInHand != null;
                if (revealed)
                {
                    if (e.Invisible != null)
                    {
                        kvp.Value.InvisibilityEndTime = gs.Time + (int) (stats.ExitFromInvisibilityTime * GameState.Hz);
                    }

                    e.AddGhostAbilityLock(gs.Time + (int) (stats.InvisibilityCooldownTime * GameState.Hz));
                }

                if (e.Invisible != null && kvp.Value.InvisibilityEndTime != 0 && gs.Time >= kvp.Value.InvisibilityEndTime)
                {
                    e.DelInvisible();
                    kvp.Value.InvisibilityEndTime = 0;
                }

                if (e.Invisible == null && e.GhostAbilityLock == null && !revealed && e.Invincibility == null)
                {
                    e.AddInvisible();
                    e.DelAimable();
                    gs.WorldState.CreateEntity().AddGameplayEvent(GameplayEventType.InvisibilityActivation, e);
                }
                else if (e.Invisible == null && e.Invincibility == null)
                {
                    e.AddAimable();
                }
            }
        }
    }
}
