/*
 * Consumes throw requests, either all of them in the batch Execute or one avatar's in the
 * per-avatar Execute, and passes each to Start. The request is queued for deletion whether or not
 * a throw began, so a rejected request is not retried. Start records the aim in a ThrowingGrenade,
 * which GrenadeThrowSystem releases when FinishTime comes.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.Grenades
{
    /// <summary>
    /// A throw request with a grenade in hand starts the throw (GrenadeThrowingTime long) and the
    /// cooldown; one aimed into the cancel area puts the weapon back up instead.
    /// </summary>
    public sealed class GrenadeStartThrowSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.ThrowingGrenadeRequest);
            foreach (var id in gs.WorldState.ThrowingGrenadeRequest.ComponentIds)
            {
                Start(gs, id);
                deleter.Delete(id);
            }
        }

        public override void Execute(GameState gs, uint avatarId)
        {
            if (gs.WorldState.ThrowingGrenadeRequest[avatarId] != null)
            {
                Start(gs, avatarId);
                gs.Pools.Deferred.GetDeleter(gs.WorldState.ThrowingGrenadeRequest).Delete(avatarId);
            }
        }

        private static void Start(GameState gs, uint id)
        {
            var e = gs.WorldState[id];
            var inHand = e.GrenadeInHand;
            // No throw starts without a held grenade, while one is already being thrown, or
            // without character stats to supply the timings.
            if (inHand == null || e.ThrowingGrenade != null || e.CharacterStats == null)
            {
                return;
            }

            // A cancelled aim (GrenadeCreationSystem sets this flag) starts neither a throw nor a
            // cooldown; it only raises the weapon again if the weapon was lowered.
            if (inHand.GrenadeInCanceArea)
            {
                var weapon = e.CurrentWeapon.Weapon;
                if (weapon.WeaponLowered != null)
                {
                    weapon.DelWeaponLowered();
                    weapon.AddWeaponRising();
                }

                return;
            }

            var throwing = e.AddThrowingGrenade();
            throwing.AimMagnitude = inHand.AimMagnitudeCompressed;
            throwing.ThrowAngle = inHand.Angle;
            // Both times are tick counts, seconds times Hz truncated toward zero; the cooldown
            // starts with the throw, not at the release.
            throwing.FinishTime = gs.Time + (int) (e.CharacterStats.GrenadeThrowingTime * GameState.Hz);
            e.GrenadeCooldown.EndTime = gs.Time + (int) (e.CharacterStats.GrenadeCooldownTime * GameState.Hz);
        }
    }
}
