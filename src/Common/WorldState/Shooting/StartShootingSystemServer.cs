/*
 * Server counterpart that turns ShootRequest components into the shooting state once the weapon's
 * shot delay has passed. It then clears Shot.IsShooting for weapons without WeaponAmmo or left
 * idle past their delay, and finally drops all requests. Every avatar with a request is expected
 * to have a CurrentWeapon.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;
using Aftermath.Common.Input;
using Aftermath.Common.RuleBook;
using Volatile;

namespace Aftermath.Common.WorldState.Shooting
{
	public sealed class StartShootingSystemServer : ExecutableSystem
	{
		public override void Execute(GameState gs)
		{
			foreach (uint avatarId in gs.WorldState.ShootRequest.ComponentIds)
			{
				CurrentWeapon currentWeapon = gs.WorldState.CurrentWeapon[avatarId];

				TriggerState triggerState = currentWeapon.Trigger;

				Entity weapon = currentWeapon.Weapon;

				WeaponReady weaponReady = weapon.WeaponReady;
				WeaponAmmo weaponAmmo = weapon.WeaponAmmo;
				WeaponStats weaponStats = weapon.WeaponStats;

				if (weaponReady == null || weaponAmmo.AmmoInClip == 0)
				{
					ResetShooting(gs, weapon.Id);
					continue;
				}

				// While the delay is still running, the request changes nothing.
				if (!CanShootByTime(gs, weaponAmmo, weaponStats))
				{
					bool shootRequestValid = weaponStats.ShootOnRelease ? triggerState == TriggerState.PulledPreviously : (triggerState & TriggerState.Pulled) != 0;

					if (shootRequestValid)
					{
						weapon.DelWeaponReady();
						weapon.AddWeaponShooting();
					}
					else
					{
						ResetShooting(gs, weapon.Id);
					}
				}
			}

			// reset all other shots
			foreach (var shotPair in gs.WorldState.Shot)
			{
				uint weaponId = shotPair.Key;
				WeaponAmmo weaponAmmo = gs.WorldState.WeaponAmmo[weaponId];
				WeaponStats weaponStats = gs.WorldState.WeaponStats[weaponId];

				// A shot keeps IsShooting while its shooter still has a request or the delay is
				// still running.
				if (weaponAmmo == null || (gs.WorldState.ShootRequest[shotPair.Value.ShooterId] == null && !CanShootByTime(gs, weaponAmmo, weaponStats)))
				{
					shotPair.Value.IsShooting = false;
				}
			}

			gs.WorldState.ShootRequest.Clear();
		}

		/// <summary>
		/// True while the delay is still running; e.g. a last shot at 200 with ShotDelay 0.2 gives
		/// true for ticks before 206.
		/// </summary>
		private static bool CanShootByTime(GameState gs, WeaponAmmo weaponAmmo, WeaponStats stats)
		{
			return gs.Time < weaponAmmo.LastShotTime + (int)(stats.ShotDelay * 30f);
		}

		private static void ResetShooting(GameState gs, uint key)
		{
			Shot shot = gs.WorldState.Shot[key];
			if (shot != null)
			{
				shot.IsShooting = false;
			}
		}
	}
}
