/*
 * Reads kills stamped with the current tick whose target is an avatar, and creates gameplay event
 * entities for them. A self-kill becomes a Suicide with no shield gain; any other kill gets its
 * type from KillType and adds ShieldGainKill to the killer's shield. Each AssistByKilling value
 * then yields an Assist event and ShieldGainAssist for the assister. Shields grow only up to their
 * maximum.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.WorldState.FloatingMessages;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// Turns this tick's kills of avatars into gameplay events (kill, pistol, barrel or grenade
    /// kill, suicide, assist) and gives the killer and assisters their shield bonus.
    /// </summary>
    public sealed class KillsInterpretationSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (var kill in gs.WorldState.Kill.ComponentValues)
            {
                // The time check reports each kill only on the tick it was made; kills of
                // non-avatars produce no event.
                if (kill.Time != gs.Time || kill.Target.Avatar == null)
                {
                    continue;
                }

                var killer = kill.Source;
                // A self-kill is detected by comparing ids; the killer gets a Suicide event and no
                // shield.
                if (killer.Id == kill.Target.Id)
                {
                    gs.WorldState.CreateEntity().AddGameplayEvent(GameplayEventType.Suicide, killer);
                    continue;
                }

                gs.WorldState.CreateEntity().AddGameplayEvent(KillType(gs, kill), killer);
                var stats = killer.CharacterStats;
                if (stats != null)
                {
                    AddShield(killer, stats.ShieldGainKill);
                }
            }

            foreach (var assist in gs.WorldState.AssistByKilling.ComponentValues)
            {
                // Assists are not filtered by time here, and an assister id that no longer
                // resolves to an entity is skipped.
                var assister = gs.WorldState[assist.SourceId];
                if (assister == null)
                {
                    continue;
                }

                gs.WorldState.CreateEntity().AddGameplayEvent(GameplayEventType.Assist, assister);
                if (assister.CharacterStats != null)
                {
                    AddShield(assister, assister.CharacterStats.ShieldGainAssist);
                }
            }
        }

        /// <summary>
        /// Picks the event type by priority: grenade first, then a kill through an explosive barrel
        /// medium, then a pistol found by matching the weapon instance id among all weapons, and
        /// otherwise a plain kill.
        /// </summary>
        private static GameplayEventType KillType(GameState gs, Kill kill)
        {
            if (kill.Grenade)
            {
                return GameplayEventType.GrenadeKill;
            }

            if (kill.Medium != null && kill.Medium.ExplosiveBarrel != null)
            {
                return GameplayEventType.BarrelKill;
            }

            foreach (var weapon in gs.WorldState.Weapon.ComponentValues)
            {
                // A zero instance id never matches, so a kill with no recorded weapon cannot count
                // as a pistol kill.
                if (weapon.ItemInstanceId == kill.WeaponInstanceId && kill.WeaponInstanceId != 0
                    && weapon.Slot == WeaponRuleBook.Pistol)
                {
                    return GameplayEventType.PistolKill;
                }
            }

            return GameplayEventType.Kill;
        }

        private static void AddShield(Entity entity, float points)
        {
            var shield = entity.Shield;
            // Only entities that have both a shield and health gain points.
            if (shield == null || entity.Health == null)
            {
                return;
            }

            // Points are truncated to int before adding: Ap 40, Max 50 and a gain of 15.7 give
            // min(50, 55) = 50.
            shield.Ap = (int) System.Math.Min(shield.Max, shield.Ap + (int) points);
        }
    }
}
