/*
 * Decides whether two game states agree on everything that concerns one avatar. That covers the
 * time, its transform, every weapon it owns with all of that weapon's status tables, its aiming
 * and weapon change, its active modifiers, its rotation and its grenade state. The first
 * difference returns false, and so does a missing state or avatar entity on either side. The
 * reconciliation step uses this check to judge a local prediction against the server.
 */
using System.Collections.Generic;
using Aftermath.Common;

namespace Aftermath.Client.GamePlay.Reconciliation
{
  public sealed class GameStateComparer : IGameStateComparer
  {
    public bool IsSame(GameState s1, GameState s2, uint avatarId)
    {
      if ((s1 == null && s2 != null) || (s1 != null && s2 == null)) return false;
      // Two null states also count as different, so a missing state never passes as a match.
      if (s1 == null && s2 == null) return false;

      var ea = s1.WorldState[avatarId];
      var eb = s2.WorldState[avatarId];
      // An avatar absent from both states is treated as a mismatch too.
      if (ea == null && eb == null) return false;
      if (ea == null || eb == null) return false;

      // Time is checked before the values, so states from different ticks differ even if nothing
      // else moved.
      if (s1.Time != s2.Time) return false;
      if (s1.WorldState.Transform[avatarId] != s2.WorldState.Transform[avatarId]) return false;

      // Weapons come from s1 and are looked up in s2 by the same key. Weapons of other owners are
      // skipped.
      foreach (KeyValuePair<uint, Common.WorldState.Weapon> keyValuePair in s1.WorldState.Weapon)
      {
        if (keyValuePair.Value.Owner.Id != avatarId) continue;

        Common.WorldState.Weapon s2Weapon = s2.WorldState.Weapon[keyValuePair.Key];
        // Each following pair compares one status table entry of the weapon, in the order listed,
        // and any single difference ends the check.
        if (keyValuePair.Value != s2Weapon) return false;

        Common.WorldState.WeaponAmmo s1Ammo = s1.WorldState.WeaponAmmo[keyValuePair.Key];
        Common.WorldState.WeaponAmmo s2Ammo = s2.WorldState.WeaponAmmo[keyValuePair.Key];
        if (s1Ammo != s2Ammo) return false;

        Common.WorldState.WeaponReloading s1Reloading = s1.WorldState.WeaponReloading[keyValuePair.Key];
        Common.WorldState.WeaponReloading s2Reloading = s2.WorldState.WeaponReloading[keyValuePair.Key];
        if (s1Reloading != s2Reloading) return false;

        Common.WorldState.WeaponHolstered s1Holstered = s1.WorldState.WeaponHolstered[keyValuePair.Key];
        Common.WorldState.WeaponHolstered s2Holstered = s2.WorldState.WeaponHolstered[keyValuePair.Key];
        if (s1Holstered != s2Holstered) return false;

        Common.WorldState.WeaponReady s1Ready = s1.WorldState.WeaponReady[keyValuePair.Key];
        Common.WorldState.WeaponReady s2Ready = s2.WorldState.WeaponReady[keyValuePair.Key];
        if (s1Ready != s2Ready) return false;

        Common.WorldState.WeaponShooting s1Shooting = s1.WorldState.WeaponShooting[keyValuePair.Key];
        Common.WorldState.WeaponShooting s2Shooting = s2.WorldState.WeaponShooting[keyValuePair.Key];
        if (s1Shooting != s2Shooting) return false;

        Common.WorldState.WeaponHolstering s1Holstering = s1.WorldState.WeaponHolstering[keyValuePair.Key];
        Common.WorldState.WeaponHolstering s2Holstering = s2.WorldState.WeaponHolstering[keyValuePair.Key];
        if (s1Holstering != s2Holstering) return false;

        Common.WorldState.WeaponUnholstering s1Unholstering = s1.WorldState.WeaponUnholstering[keyValuePair.Key];
        Common.WorldState.WeaponUnholstering s2Unholstering = s2.WorldState.WeaponUnholstering[keyValuePair.Key];
        if (s1Unholstering != s2Unholstering) return false;

        Common.WorldState.WeaponLowering s1Lowering = s1.WorldState.WeaponLowering[keyValuePair.Key];
        Common.WorldState.WeaponLowering s2Lowering = s2.WorldState.WeaponLowering[keyValuePair.Key];
        if (s1Lowering != s2Lowering) return false;

        Common.WorldState.WeaponLowered s1Lowered = s1.WorldState.WeaponLowered[keyValuePair.Key];
        Common.WorldState.WeaponLowered s2Lowered = s2.WorldState.WeaponLowered[keyValuePair.Key];
        if (s1Lowered != s2Lowered) return false;

        Common.WorldState.WeaponRising s1Rising = s1.WorldState.WeaponRising[keyValuePair.Key];
        Common.WorldState.WeaponRising s2Rising = s2.WorldState.WeaponRising[keyValuePair.Key];
        if (s1Rising != s2Rising) return false;

        Common.WorldState.WeaponDamageChanging s1DamageChanging = s1.WorldState.WeaponDamageChanging[keyValuePair.Key];
        Common.WorldState.WeaponDamageChanging s2DamageChanging = s2.WorldState.WeaponDamageChanging[keyValuePair.Key];
        if (s1DamageChanging != s2DamageChanging) return false;
      }

      // Aiming and weapon change are read from the avatar entity itself, not from per-weapon
      // tables.
      if (ea.Aiming != eb.Aiming) return false;
      if (ea.ChangeWeapon != eb.ChangeWeapon) return false;


      foreach (KeyValuePair<uint, Common.WorldState.ActiveCharacterModifier> keyValuePair in s1.WorldState
        .ActiveCharacterModifier)
      {
        // Only modifiers whose subject is the avatar matter, so modifiers on others can differ
        // freely.
        if (keyValuePair.Value.Subject.Id != avatarId) continue;

        Common.WorldState.ActiveCharacterModifier s2Modifire = s2.WorldState.ActiveCharacterModifier[keyValuePair.Key];
        if (keyValuePair.Value != s2Modifire) return false;
      }

      if (ea.CharacterRotation != eb.CharacterRotation) return false;

      // The three grenade values are compared last. When all checks pass, the states are the same
      // for this avatar.
      if (ea.GrenadeInHand != eb.GrenadeInHand) return false;
      if (ea.ThrowingGrenade != eb.ThrowingGrenade) return false;
      if (ea.GrenadeCooldown != eb.GrenadeCooldown) return false;

      return true;
    }
  }
}
