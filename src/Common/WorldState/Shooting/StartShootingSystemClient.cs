/*
 * Runs on the client for each avatar. It moves the current weapon from ready to shooting when the
 * trigger or a ShootRequest allows it, and it injects a Shoot button into the input sample when
 * aim assist has a target. _lastTime stores the last tick a Shoot press was injected and blocks
 * repeating it on ticks that are not newer. Shooting is reset by clearing Shot.IsShooting, and all
 * ShootRequest components are cleared after a completed pass.
 */
using Aftermath.Client.GamePlay.Inputs;
using Aftermath.Common.ECS;
using Aftermath.Common.Input;
using Aftermath.Common.RuleBook;
using Volatile;

namespace Aftermath.Common.WorldState.Shooting
{
	public sealed class StartShootingSystemClient : ExecutableSystem
	{
		private readonly IInputSampler _inputSampler;
		private int _lastTime;
		private readonly Aftermath.Common.Physics.PhysicsWorld _physics;
		private readonly Match.GameStateHistory _immutableHistory;

		public StartShootingSystemClient(IInputSampler inputSampler)
		{
			_inputSampler = inputSampler;
		}

		public override void Execute(GameState gs)
		{
		}

		public override void Execute(GameState gs, uint avatarId)
		{
			CurrentWeapon currentWeapon = gs.WorldState.CurrentWeapon[avatarId];
			if (currentWeapon == null)
			{
				return;
			}
			uint currentWeaponId = currentWeapon.Weapon.Id;
			Entity target = null;

			CurrentTarget currentTarget = gs.WorldState.CurrentTarget[avatarId];
			if (currentTarget != null)
			{
				target = currentTarget.Target;
			}

			ShootRequest shootRequest = gs.WorldState.ShootRequest[avatarId];

			// With no request and no tick newer than the last injection, there is nothing to do.
			if (_lastTime >= gs.Time && shootRequest == null)
			{
				return;
			}

			if (target != null || shootRequest != null)
			{
				TriggerState triggerState = currentWeapon.Trigger;

				Entity weapon = currentWeapon.Weapon;

				WeaponReady weaponReady = weapon.WeaponReady;
				WeaponAmmo weaponAmmo = weapon.WeaponAmmo;
				WeaponStats weaponStats = weapon.WeaponStats;

				if (weaponReady == null || weaponAmmo.AmmoInClip == 0)
				{
					ResetShooting(gs, currentWeaponId);
					return;
				}

				// ShootOnRelease weapons accept only the exact PulledPreviously state; other
				// weapons accept any state with the Pulled bit set.
				bool shootRequestValid = weaponStats.ShootOnRelease ? triggerState == TriggerState.PulledPreviously : (triggerState & TriggerState.Pulled) != 0;

				if (shootRequestValid && _lastTime < gs.Time)
				{
					if (target != null)
					{
						// Cache shoot button for future Shot.ShotTime
						_lastTime = gs.Time;

						// Time is shifted to avoid the problem when sample is reneved one tick after inputting new sample

						int timeOffset = gs.Time - 1;
						Sample sample = _inputSampler.GetSample(timeOffset);
						sample.Buttons |= Buttons.Shoot;
						_inputSampler.ReplaceInput(sample, timeOffset);
					}
				}

				// Shoot on next tick if now less then delay from last shoot
				if (gs.Time < weaponAmmo.LastShotTime + (int)(weaponStats.ShotDelay * 30f))
				{
					return;
				}

				if (shootRequestValid)
				{
					weapon.DelWeaponReady();
					weapon.AddWeaponShooting();
				}
				else
				{
					ResetShooting(gs, currentWeaponId);
				}
			}
			else
			{
				// With no target and no request, the weapon's shot flag is cleared.
				ResetShooting(gs, currentWeaponId);
			}

			gs.WorldState.ShootRequest.Clear();
		}

		private static void ResetShooting(GameState gs, uint weaponId)
		{
			Shot shot = gs.WorldState.Shot[weaponId];
			if (shot != null)
			{
				shot.IsShooting = false;
			}
		}
	}
}
