using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// Everything whose health fell to zero dies: the last damage of the tick names the killer,
    /// a Kill is recorded, health is taken away, burning is put out, the other recent attackers
    /// of an avatar get assists, and the body is marked for destruction.
    /// </summary>
    public sealed class DeathSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var delHealth = gs.Pools.Deferred.GetDeleter(gs.WorldState.Health);
            foreach (var kvp in gs.WorldState.Health)
            {
                if (kvp.Value.Hp > 0)
                {
                    continue;
                }

                var victim = gs.WorldState[kvp.Key];
                Damage fatal = null;
                foreach (var damage in gs.WorldState.Damage.ComponentValues)
                {
                    if (damage.Victim != null && damage.Victim.Id == victim.Id && damage.Total > 0)
                    {
                        fatal = damage;
                    }
                }

                var source = fatal != null && fatal.Source != null ? fatal.Source : victim;
                gs.WorldState.CreateEntity().AddKill(gs.Time, source, victim, fatal != null ? fatal.Medium : null,
                    fatal != null && fatal.Grenade, fatal != null ? fatal.WeaponInstanceId : 0);
                delHealth.Delete(kvp.Key);
                gs.WorldState.CreateEntity().AddExtinguishBurning(victim.Id, false);

                if (victim.Avatar != null)
                {
                    foreach (var tracking in gs.WorldState.AssistTracking.ComponentValues)
                    {
                        if (tracking.Target.Id == victim.Id && tracking.Source.Id != source.Id)
                        {
                            gs.WorldState.CreateEntity().AddAssistByKilling(tracking.Source.Id, victim.Id);
                        }
                    }

                    victim.AddDestroyCharacter();
                }
                else if (victim.ExplosiveBarrel != null)
                {
                    victim.AddDestroyExplosiveBarrel();
                }
            }
        }
    }
}
