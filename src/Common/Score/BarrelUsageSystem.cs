/*
 * Updates per-player barrel statistics from kills stamped with the current tick. A kill with any
 * medium counts as a barrel kill for the source's and the victim's score records. A kill whose
 * target has an ExplosiveBarrel component counts as a destroyed barrel for the source. Players
 * without a BarrelUsage record are skipped.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;
using Aftermath.Common.RuleBook;
using Aftermath.Common.WorldState;

namespace Aftermath.Common.Score
{
    public class BarrelUsageSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (var kill in gs.WorldState.Kill.ComponentValues)
            {
                // Only kills stamped with the current time are counted, so each kill is scored on
                // one tick even if its component remains later.
                if (kill.Time != gs.Time)
                    continue;

                if (kill.Medium != null)
                {
                    var attackerBarrelUsage = gs.Score.BarrelUsage[kill.Source.Id];
                    var victimBarrelUsage = gs.Score.BarrelUsage[kill.Target.Id];
                    if (attackerBarrelUsage != null)
                    {
                        // A self-kill raises both Suicides and KilledOthersByBarrel; the victim's
                        // record also gets WasKilledByBarrel below, self-kills included.
                        if (kill.Target.Id == kill.Source.Id)
                        {
                            attackerBarrelUsage.Suicides++;
                            attackerBarrelUsage.KilledOthersByBarrel++;
                        } else if (victimBarrelUsage != null)
                        {
                            attackerBarrelUsage.KilledOthersByBarrel++;
                            if (gs.AreFriendly(kill.Source.Id, kill.Target.Id))
                                attackerBarrelUsage.KilledTeammates++;
                        }
                    }
                    if (victimBarrelUsage != null)
                    {
                        victimBarrelUsage.WasKilledByBarrel++;
                    }
                }

                if (kill.Target.ExplosiveBarrel != null)
                {
                    var attackerBarrelUsage = gs.Score.BarrelUsage[kill.Source.Id];
                    var grenade = kill.Medium;
                    // A medium that has an ExplosiveBarrelStats entry in the rule book does not
                    // count toward BarrelsDestroyed.
                    var isGrenade = grenade != null && gs.RuleBook.ExplosiveBarrelStats[grenade.Id] != null;
                    if (attackerBarrelUsage != null && !isGrenade)
                    {
                        attackerBarrelUsage.BarrelsDestroyed++;
                    }
                }

            }
        }
    }
}
