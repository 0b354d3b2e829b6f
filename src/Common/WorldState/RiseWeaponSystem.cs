/*
 * Drives the two-step rise of a weapon after a grenade is put away, either for every rising weapon
 * or for one avatar's current weapon. The first due pass starts a timer, applies the weapon's
 * character modifiers and removes the grenade in hand. The pass at or after that timer removes
 * WeaponRising through the deferred deleter of the collection being iterated and marks the weapon
 * as getting ready.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Input;
using Volatile;

namespace Aftermath.Common.WorldState
{
	public sealed class RiseWeaponSystem : ExecutableSystem
	{
		public override void Execute(GameState gs)
		{
			DeferredDeleter rDeler = gs.Pools.Deferred.GetDeleter(gs.WorldState.WeaponRising);

			foreach (var entry in gs.WorldState.WeaponRising)
			{
				ExecuteWeaponRising(gs, entry.Key, entry.Value, rDeler);
			}
		}

		public override void Execute(GameState gs, uint avatarId)
		{
			CurrentWeapon currentWeapon = gs.WorldState.CurrentWeapon[avatarId];

			if (currentWeapon != null)
			{
				uint currentWeaponId = currentWeapon.Weapon.Id;

				WeaponRising riseWeapon = gs.WorldState.WeaponRising[currentWeaponId];

				if (riseWeapon != null)
				{
					var rDeler = gs.Pools.Deferred.GetDeleter(gs.WorldState.WeaponRising);
					ExecuteWeaponRising(gs, currentWeaponId, riseWeapon, rDeler);
				}
			}
		}

		private static void ExecuteWeaponRising(GameState gs, uint weaponId, WeaponRising riseWeapon, DeferredDeleter delRising)
		{
			if (gs.Time >= riseWeapon.FinishTime)
			{
				Entity weaponEntity = gs.WorldState[weaponId];
				Weapon weapon = weaponEntity.Weapon;

				// A FinishTime of 0 marks a rise not yet started, so the outer check passes for
				// any non-negative tick; e.g. at tick 100 with SwitchFromGrenadeTime 0.5 it
				// becomes 100 + 15 = 115.
				if (riseWeapon.FinishTime == 0)
				{
					CharacterStats characterStats = weaponEntity.Weapon.Owner.CharacterStats;
					riseWeapon.FinishTime = gs.Time + (int)(characterStats.SwitchFromGrenadeTime * 30f);

					ItemModifiers.AddActiveCharacterModifiers(gs, weapon.Owner, weapon.ItemInstanceId, weaponEntity);

					weapon.Owner.DelGrenadeInHand();
				}
				else
				{
					delRising.Delete(weaponId);
					weaponEntity.AddWeaponGetReady();
				}
			}
		}
	}
}
