/*
 * Releases grenades whose throw has finished. For each ThrowingGrenade, Throw checks the finish
 * tick and creates the grenade entity with a transform, movement and a copy of the thrower's
 * grenade stats. It arms a fuse timer for non-contact grenades and raises the owner's lowered
 * weapon. The batch Execute and the per-avatar Execute share Throw, and both delete the
 * ThrowingGrenade only when Throw returns true.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;
using Aftermath.Common.Utils;
using Volatile;

namespace Aftermath.Common.WorldState.Grenades
{
    /// <summary>
    /// When a throw ends the grenade leaves the hand: a grenade entity starts at the hand with
    /// the velocity that carries it, on the ballistic arc of the throw angle, as far as the aim
    /// asks between the minimum and maximum distances; the weapon then comes back up. The lead
    /// time (seconds, zero on the server) lets a predicting client release it that much sooner.
    /// </summary>
    public sealed class GrenadeThrowSystem : ExecutableSystem
    {
        /// <summary>
        /// Lead in seconds, read on every call; it is converted to ticks and added to the current
        /// time, so the release check passes that much earlier.
        /// </summary>
        private readonly IProvider<float> _leadTime;

        public GrenadeThrowSystem(IProvider<float> leadTime)
        {
            _leadTime = leadTime;
        }

        public override void Execute(GameState gs)
        {
            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.ThrowingGrenade);
            foreach (var kvp in gs.WorldState.ThrowingGrenade)
            {
                if (Throw(gs, kvp.Key, kvp.Value))
                {
                    deleter.Delete(kvp.Key);
                }
            }
        }

        public override void Execute(GameState gs, uint avatarId)
        {
            var throwing = gs.WorldState.ThrowingGrenade[avatarId];
            if (throwing != null && Throw(gs, avatarId, throwing))
            {
                gs.Pools.Deferred.GetDeleter(gs.WorldState.ThrowingGrenade).Delete(avatarId);
            }
        }

        private bool Throw(GameState gs, uint ownerId, ThrowingGrenade throwing)
        {
            // Example: a lead of 0.1 s at an Hz of 30 truncates to 3 ticks, so a throw finishing
            // at tick 100 is released at tick 97.
            var lead = (int) (_leadTime.Get() * GameState.Hz);
            if (gs.Time + lead < throwing.FinishTime)
            {
                // Not time yet: the ThrowingGrenade is kept for a later tick.
                return false;
            }

            var owner = gs.WorldState[ownerId];
            var config = gs.RuleBook.GrenadeConfig[(uint) GrenadeType.BarrierGrenadeType];
            var stats = owner.CharacterStats;
            if (owner.Transform == null || stats == null || config == null)
            {
                // Returning true removes the ThrowingGrenade without creating a grenade when the
                // owner's transform, the stats or the config is missing.
                return true;
            }

            // The arc lands the grenade, thrown from the hand's height, at the aimed distance.
            var strength = Mathf.Clamp(throwing.AimMagnitude, 0f, 1f);
            // Aim strength is clamped to 0..1 and mapped to a distance between MinThrowDistance
            // and MaxThrowDistance. GrenadeUtils then derives the launch speeds from that
            // distance, the angle limits, gravity and the starting height: x is used as the
            // horizontal speed and y as the vertical speed.
            var distance = GrenadeUtils.GetThrowDistance(config.MinThrowDistance, config.MaxThrowDistance, strength);
            var velocity = GrenadeUtils.GetGrenadeInitialVelocity(config.MinThrowDistance, config.MaxThrowDistance,
                distance, config.MinThrowAngle, config.MaxThrowAngle, config.Gravity, config.StartingHeight);
            // The flight direction comes from the aimed angle, while the spawn offset follows the
            // owner's facing: StartingLocalY along it and StartingLocalX along the side vector
            // from GetRhtDirection.
            var direction = throwing.ThrowAngle.GetDirection();
            var forward = owner.Transform.Angle.GetDirection();
            var side = owner.Transform.Angle.GetRhtDirection();

            var grenade = gs.WorldState.CreateEntity();
            grenade.AddGrenade(owner);
            grenade.AddTransform(owner.Transform.Position + forward * config.StartingLocalY + side * config.StartingLocalX, throwing.ThrowAngle);
            grenade.AddGrenadeMovement(config.StartingHeight, direction * velocity.x, velocity.y);
            // Stats are copied field by field from the thrower at release, so the explosion
            // systems read the grenade's own GrenadeStats rather than the thrower's current ones.
            var grenadeStats = grenade.AddGrenadeStats();
            grenadeStats.GrenadeBarrierDamageReduction = stats.GrenadeBarrierDamageReduction;
            grenadeStats.GrenadeBarrierLifetime = stats.GrenadeBarrierLifetime;
            grenadeStats.GrenadeBarrierMode = stats.GrenadeBarrierMode;
            grenadeStats.GrenadeContactExplosingMode = stats.GrenadeContactExplosingMode;
            grenadeStats.GrenadeExplosingDamageMode = stats.GrenadeExplosingDamageMode;
            grenadeStats.GrenadeExplosingMaxDamage = stats.GrenadeExplosingMaxDamage;
            grenadeStats.GrenadeExplosingMinDamage = stats.GrenadeExplosingMinDamage;
            grenadeStats.GrenadeExplosingRadius = stats.GrenadeExplosingRadius;
            grenadeStats.GrenadeExplosingTime = stats.GrenadeExplosingTime;
            grenadeStats.GrenadeHealLifetime = stats.GrenadeHealLifetime;
            grenadeStats.GrenadeHealMode = stats.GrenadeHealMode;
            grenadeStats.GrenadeHealStrength = stats.GrenadeHealStrength;
            // Contact grenades get no fuse; they explode only through the collision marker that
            // GrenadeMovementSystem adds.
            if (!stats.GrenadeContactExplosingMode)
            {
                grenade.AddGrenadeExplosingTimer(gs.Time + (int) (stats.GrenadeExplosingTime * GameState.Hz));
            }

            // The owner may have no current weapon; if it has a lowered one, that weapon starts
            // rising again now that the grenade has left the hand.
            var weapon = owner.CurrentWeapon != null ? owner.CurrentWeapon.Weapon : null;
            if (weapon != null && weapon.WeaponLowered != null)
            {
                weapon.DelWeaponLowered();
                weapon.AddWeaponRising();
            }

            return true;
        }
    }
}
