/*
 * Fires bullets for weapons in the shooting state, one per call once the burst delay has passed.
 * Each bullet spends clip ammo, stamps the shot time and attaches a Shot carrying the owner's
 * input target and input world time. The burst ends in the ready state, or in the last-bullet
 * state when the clip empties. Only the whole-world pass also locks the owner's invisibility.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;
using Aftermath.Common.Input;
using Aftermath.Common.RuleBook;
using Aftermath.Common.Utils;
using Volatile;

namespace Aftermath.Common.WorldState
{
	public sealed class ShootingSystem : ExecutableSystem
	{
		public ShootingSystem()
		{
		}

		public override void Execute(GameState gs)
		{
			DeferredDeleter weaponShootingDeleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.WeaponShooting);

			foreach (var weaponPair in gs.WorldState.WeaponShooting)
			{
				ExecuteWeaponShooting(gs, weaponPair.Key, weaponPair.Value, weaponShootingDeleter, true);
			}
		}

		public override void Execute(GameState gs, uint avatarId)
		{
			CurrentWeapon currentWeapon = gs.WorldState.CurrentWeapon[avatarId];
			if (currentWeapon != null)
			{
				uint currentWeaponId = currentWeapon.Weapon.Id;
				WeaponShooting weaponShooting = gs.WorldState.WeaponShooting[currentWeaponId];
				if (weaponShooting != null)
				{
					var weaponShootingDeleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.WeaponShooting);
					ExecuteWeaponShooting(gs, currentWeaponId, weaponShooting, weaponShootingDeleter, false);
				}
			}
		}

		private void ExecuteWeaponShooting(GameState gs, uint weaponId, WeaponShooting weaponShooting, DeferredDeleter delWeaponShooting, bool invisibilityResetEnabled)
		{
			Weapon weapon = gs.WorldState.Weapon[weaponId];
			WeaponStats weaponStats = gs.WorldState.WeaponStats[weaponId];
			Entity owner = weapon.Owner;

			WeaponAmmo weaponAmmo = gs.WorldState.WeaponAmmo[weaponId];

			// The check is strictly after the delay: a last shot at 100 with BurstDelay 0.1 (3
			// ticks) fires again from tick 104.
			if (gs.Time > weaponAmmo.LastShotTime + (int)(weaponStats.BurstDelay * 30f))
			{
				if (weaponAmmo.AmmoInClip > 0)
				{
					weaponAmmo.AmmoInClip--;
				}

				weaponShooting.BurstBulletCounter++;

				weaponAmmo.LastShotTime = gs.Time;

				Input.Input input = gs.Input.Input[owner.Id];

				Entity target = null;

				// A ShotTargetId of 0 means the input named no target.
				if (input.ShotTargetId != 0u)
				{
					target = gs.WorldState[input.ShotTargetId];
				}

				Entity weaponEntity = gs.WorldState[weaponId];
				weaponEntity.AddShot(gs.Time, target, owner.Id, true, input.WorldTime);

				// An empty clip takes priority over finishing the burst.
				if (weaponAmmo.AmmoInClip == 0)
				{
					delWeaponShooting.Delete(weaponId);

					gs.WorldState[weaponId].AddWeaponShotLastBullet();
				}
				else if (weaponShooting.BurstBulletCounter >= weaponStats.BurstSize)
				{
					delWeaponShooting.Delete(weaponId);

					gs.WorldState[weaponId].AddWeaponReady();
				}

				if (invisibilityResetEnabled)
				{
					Ghost ghost = weapon.Owner.Ghost;

					if (ghost != null)
					{
						// Owners with Ghost cannot use invisibility until the cooldown, converted
						// to ticks with the same factor of 30, runs out.
						weapon.Owner.AddGhostAbilityLock(gs.Time + (int)(weapon.Owner.CharacterStats.InvisibilityCooldownTime * 30f));
					}
				}
			}
		}
	}
}
