using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.GuardianPassive
{
    /// <summary>
    /// A guardian's shield regrows once it has not been hit for RegenerationDelay seconds: the
    /// regeneration event marks the start, then RegenerationSpeed points a second come back up
    /// to the maximum; a hit ends the event.
    /// </summary>
    public sealed class GuardianShieldRegenerationSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (var kvp in gs.WorldState.Shield)
            {
                var e = gs.WorldState[kvp.Key];
                var health = e.Health;
                var stats = e.CharacterStats;
                if (health == null || stats == null)
                {
                    continue;
                }

                var shield = kvp.Value;
                var quietSince = health.LastDamageTime + (int) (stats.RegenerationDelay * GameState.Hz);
                if (shield.Ap >= shield.Max || gs.Time < quietSince)
                {
                    e.DelShieldRegenerationEvent();
                    continue;
                }

                var regeneration = e.ShieldRegenerationEvent ?? e.AddShieldRegenerationEvent((uint) gs.Time);
                var elapsed = gs.Time - (int) regeneration.StartTime;
                if (elapsed > 0 && elapsed % GameState.Hz == 0)
                {
                    shield.Ap = (int) System.Math.Min(shield.Max, shield.Ap + (int) stats.RegenerationSpeed);
                }
            }
        }
    }
}
