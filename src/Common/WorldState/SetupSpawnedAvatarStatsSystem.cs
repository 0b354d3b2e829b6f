/*
 * Turns each avatar marked with SpawnAvatar into a playable character in one pass. It registers
 * score tracking, a physics body and collider, and health with an optional shield, healer and
 * ghost. It then fills ammo on the avatar's weapons and equips one. The SpawnAvatar mark is
 * removed through the deferred deleter at the end.
 */
using System.Collections.Generic;
using System.Linq;
using Aftermath.Common.ECS;
using Aftermath.Common.Physics;
using Aftermath.Common.RuleBook;
using Volatile;

namespace Aftermath.Common.WorldState
{
	public sealed class SetupSpawnedAvatarStatsSystem : ExecutableSystem
	{
		/// <summary>
		/// Fallback order used when the remembered slot cannot be used.
		/// </summary>
		private static readonly WeaponSlot[] WeaponSlotsPriority = { WeaponSlot.Primary, WeaponSlot.Secondary, WeaponSlot.Default, };

		public override void Execute(GameState gs)
		{
			DeferredDeleter spawnDeleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.SpawnAvatar);

			foreach (uint avatarId in gs.WorldState.SpawnAvatar.ComponentIds)
			{
				CharacterConfig characterConfig = gs.RuleBook.CharacterConfig[1u];

				Entity e = gs.WorldState[avatarId];
				CharacterStats characterStats = e.CharacterStats;

				// Score
				Aftermath.Common.Score.Entity scoreEntity = gs.Score.CreateEntity(avatarId);

				scoreEntity.AddHealing();
				scoreEntity.AddBarrelUsage();
				scoreEntity.AddPowerUp();

				scoreEntity.AddGrenadeUsage();

				// Physics
				Transform transform = e.Transform;
				e.AddPhysicsDynamicBody(CollisionLayer.Character);
				e.AddDynamicCircleCollider(characterConfig.ColliderRadius, characterConfig.ColliderHeight);
				e.AddCharacterRotation(transform.Angle);

				// Health
				e.AddHealth((int)characterStats.MaxHealth, characterStats.MaxHealth);
				e.AddRegeneration();
				if (characterStats.MaxShield != 0)
				{
					e.AddShield((int)characterStats.MaxShield, characterStats.MaxShield);
					scoreEntity.AddShieldUsage();
				}

				// Healer
				if (characterStats.HealSpeed != 0)
				{
					e.AddHealer(characterStats.HealRadius, characterStats.HealSpeed);
				}

				// Ghost
				if (characterStats.Invisible)
				{
					e.AddGhost();
					scoreEntity.AddInvisibilityUsage();
				}

				// Weapon
				Dictionary<WeaponSlot, uint> availableSlots = new Dictionary<WeaponSlot, uint>();
				foreach (var entry in gs.WorldState.Weapon)
				{
					if (entry.Value.Owner.Id != avatarId)
					{
						continue;
					}

					WeaponStats weaponStats = gs.WorldState.WeaponStats[entry.Key];
					gs.WorldState[entry.Key].AddWeaponAmmo(weaponStats.ClipSize, weaponStats.InitialAmmoReserve);

					// A weapon with neither clip nor reserve ammo still gets WeaponAmmo but is not
					// offered for selection; two usable weapons in one slot would make
					// Dictionary.Add throw.
					bool isWeaponAvailable = weaponStats.ClipSize != 0 || weaponStats.InitialAmmoReserve != 0;

					if (isWeaponAvailable)
					{
						availableSlots.Add(entry.Value.Slot, entry.Key);
					}
				}

				// select current weapon
				WeaponSlot currentSlot = e.SelectedWeaponSlot.Current;
				// Example: a selected Secondary slot holding a weapon with no ammo falls back to
				// Primary if it is usable, else Default; First throws when no listed slot is
				// usable, so a spawning avatar needs at least one usable weapon.
				if (currentSlot == WeaponSlot.None || (!availableSlots.ContainsKey(currentSlot)))
				{
					currentSlot = WeaponSlotsPriority.First(slot => availableSlots.ContainsKey(slot));
				}

				Entity weaponEntity = gs.WorldState[availableSlots[currentSlot]];

				e.AddCurrentWeapon(weaponEntity);
				weaponEntity.DelWeaponHolstered();
				// A weapon that spawns with an empty clip but reserve ammo starts reloading
				// instead of ready.
				if (weaponEntity.WeaponAmmo.AmmoInClip != 0)
				{
					weaponEntity.AddWeaponReady();
				}
				else
				{
					weaponEntity.AddWeaponReloading();
				}

				ItemModifiers.AddActiveCharacterModifiers(gs, e, weaponEntity.Weapon.ItemInstanceId, weaponEntity);

				spawnDeleter.Delete(avatarId);
			}
		}
	}
}
