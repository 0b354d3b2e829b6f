/*
 * Turns each avatar's input for one tick into world-state changes: a velocity, a target rotation,
 * a trigger state, weapon switches and reloads, grenade lowering, and shoot and throw requests.
 * Execute(gs) walks every avatar that has input and passes isServer as true. Execute(gs, avatarId)
 * handles one avatar and passes false. Because of that flag, grenade-select score counting and
 * CurrentTarget updates only happen on the first path. A weapon's phase is a single state
 * component (Ready, Reloading, Lowered, Holstering and so on), so every transition deletes one
 * component before adding the next.
 */
using Aftermath.Common.ECS;

using Aftermath.Common.RuleBook;

using Aftermath.Common.WorldState;

using Volatile;



namespace Aftermath.Common.Input

{

	public sealed class ControlSystem : ExecutableSystem

	{

		public override void Execute(GameState gs)

		{

			foreach (var key in gs.Input.Input)

			{

				// key.Key is the avatar id and key.Value is that avatar's Input component.
				ExecuteInput(gs, key.Key, key.Value, true);

			}

		}



		public override void Execute(GameState gs, uint avatarId)

		{

			var input = gs.Input.Input[avatarId];

			// The call is skipped when the lookup gives null.
			if (input != null)

			{

				ExecuteInput(gs, avatarId, input, false);

			}

		}



		// ReSharper disable once FunctionComplexityOverflow

		private static void ExecuteInput(GameState gs, uint avatarId, Input input, bool isServer)

		{

			var movement = gs.WorldState.Movement[avatarId];

			// Without a Movement component there is nothing to drive, so the whole input is
			// ignored, including buttons.
			if (movement == null)

			{

				return;

			}

			var weaponStats = gs.WorldState[avatarId].CharacterStats;

			// Despite its name, this holds the avatar's CharacterStats, which supply the run and
			// walk speeds.
			if (weaponStats == null)

			{

				return;

			}



			// Example: Run with aim Off gives RunSpeed, Run with aim On drops to WalkSpeed, and
			// Stop gives 0, so the velocity below becomes zero whatever the angle.
			var movementSpeed = CalcMovementSpeed(weaponStats, input);



			// Calculate local input.

			var localMovement = new Vector2(Mathf.Cos(input.MovementAngle), Mathf.Sin(input.MovementAngle));



			// Move avatar.

			movement.Velocity = localMovement * movementSpeed;



			var rotation = gs.WorldState.CharacterRotation[avatarId];

			var spatial = gs.WorldState.Transform[avatarId];

			var currentWeapon = gs.WorldState.CurrentWeapon[avatarId];
			// currentWeapon.Weapon is the weapon entity, and its Weapon component carries the slot
			// used by the weapon buttons.
			var weapon = currentWeapon.Weapon.Weapon;


			// The trigger is updated before rotation because the rotation rule below depends on
			// the new value.
			currentWeapon.Trigger = CalcTriggerState(currentWeapon.Trigger, input);



			var avatarEntity = gs.WorldState[avatarId];

			// Adjust rotation limiter.

			if (currentWeapon.Trigger != TriggerState.PulledPreviously)

			{

				// When stopped, the target is pinned to the current facing so the avatar stops
				// turning. When moving, it faces the movement direction. Aiming, checked next,
				// overrides both.
				if (input.MovementMagnitude == MovementMagnitude.Stop)

				{

					rotation.ToAngle = spatial.Angle;

				}

				else

				{

					rotation.ToAngle = input.MovementAngle;

				}

			}



			if (input.AimMagnitude == AimMagnitude.On)

			{

				rotation.ToAngle = input.AimAngle;

			}



			// Weapon buttons are checked independently in Default, Primary, Secondary order, so
			// several pressed in one tick are all processed.
			if ((input.Buttons & Buttons.DefaultWeapon) != 0)

			{

				HandleWeaponButton(gs, avatarId, weapon, WeaponSlot.Default);

			}



			if ((input.Buttons & Buttons.PrimaryWeapon) != 0)

			{

				HandleWeaponButton(gs, avatarId, weapon, WeaponSlot.Primary);

			}



			if ((input.Buttons & Buttons.SecondaryWeapon) != 0)

			{

				HandleWeaponButton(gs, avatarId, weapon, WeaponSlot.Secondary);

			}



			if ((input.Buttons & Buttons.Grenade) != 0)

			{

				HandleGrenadeButton(gs, avatarId, weapon, isServer);

			}



			if ((input.Buttons & Buttons.Shoot) != 0)

			{

				avatarEntity.AddShootRequest();

			}



			// Runs every tick, so a sample with ShotTargetId 0 clears the server's current target.
			HandleShotTargetId(gs, avatarEntity, input, isServer);



			if ((input.Buttons & Buttons.ThrowingGrenade) != 0)

			{

				gs.WorldState[avatarId].AddThrowingGrenadeRequest();

			}

		}



		/// <summary>
		/// Handles a press of the current weapon's own slot as a reload request, or as rising back
		/// from a lowered state while a grenade is in hand. Any other slot is a switch to the
		/// avatar's weapon in that slot.
		/// </summary>
		private static void HandleWeaponButton(GameState gs, uint avatarId, Weapon weapon, WeaponSlot pressedSlot)

		{

			var oldWeapon = gs.WorldState.CurrentWeapon[avatarId].Weapon;

			if (weapon.Slot == pressedSlot)

			{

				if (oldWeapon.WeaponReady != null)

				{

					// Do reload if possible

					var weaponStats = gs.WorldState.WeaponStats[oldWeapon.Id];

					var ammo = gs.WorldState.WeaponAmmo[oldWeapon.Id];

					// Example: ClipSize 30, AmmoInClip 12, reserve 60 starts a reload. With a full
					// clip or an empty reserve nothing happens.
					if (ammo.AmmoInReserve != 0 && ammo.AmmoInClip < weaponStats.ClipSize)

					{

						oldWeapon.DelWeaponReady();

						oldWeapon.AddWeaponReloading();

					}
				}
				else if (oldWeapon.WeaponLowered != null && gs.WorldState.GrenadeInHand[avatarId] != null)
				{
					// Cancelation of lowering on fast switch back
					oldWeapon.DelWeaponLowered();

					oldWeapon.AddWeaponRising();

				}

			}

			else

			{

				// Scans every weapon entity to find the one owned by this avatar in the pressed
				// slot.
				foreach (var newWeaponRecord in gs.WorldState.Weapon)

				{

					var ew = newWeaponRecord.Value;

					if (ew.Owner.Id != avatarId)

					{

						continue;

					}



					if (ew.Slot != pressedSlot)

					{

						continue;

					}

					// A grenade is in hand and the weapon was lowered for it, so the swap is
					// immediate: the old weapon goes straight to Holstered, the new one starts
					// unholstering, and the current weapon and selected slot change now rather
					// than after a holster phase.
					if (oldWeapon.WeaponLowered != null)
					{
						// Cancelation of lowering on fast switch to another weapon
						var avatarEntity = gs.WorldState[avatarId];
						if (avatarEntity.GrenadeInHand != null)
						{
							oldWeapon.DelWeaponLowered();
							oldWeapon.AddWeaponHolstered();
							oldWeapon.Weapon.Owner.DelGrenadeInHand();

							var newEntity = gs.WorldState[newWeaponRecord.Key];
							newEntity.DelWeaponHolstered();
							newEntity.AddWeaponUnholstering();

							avatarEntity.CurrentWeapon.Weapon = newEntity;
							avatarEntity.SelectedWeaponSlot.Current = newEntity.Weapon.Slot;

							ItemModifiers.DelActiveCharacterModifiers(gs, weapon.Owner, oldWeapon.Weapon.ItemInstanceId, oldWeapon);

							avatarEntity.AddChangeWeapon(oldWeapon, newEntity);
						}
					}
					else
					{
						if (oldWeapon.WeaponReady != null)
						{
							oldWeapon.DelWeaponReady();
						}
						else if (oldWeapon.WeaponReloading != null)
						{
							oldWeapon.DelWeaponReloading();
						}
						else
						{
							// A weapon in any other phase, such as mid-holster or mid-lowering,
							// refuses the switch, and the loop stops.
							break;
						}
						// Only Ready or Reloading weapons reach here. The ChangeWeapon request
						// records old and new so the switch can finish after holstering.
						oldWeapon.AddWeaponHolstering();
						var avatar = gs.WorldState[avatarId];
						avatar.AddChangeWeapon(oldWeapon, gs.WorldState[newWeaponRecord.Key]);
					}

				}
			}
		}



		private static void HandleGrenadeButton(GameState gs, uint avatarId, Weapon weapon, bool isServer)
		{

			// A single options entry with grenades disabled is enough to block the grenade.
			foreach (var p in gs.RuleBook.MetaMatchOptions.ComponentValues)

			{

				if (!p.GrenadesEnabled)

				{

					return;

				}

			}



			var curWeapon = gs.WorldState.CurrentWeapon[avatarId].Weapon;



			// The cooldown includes its end tick. With EndTime 100, Time 100 is still blocked and
			// 101 is allowed.
			if (weapon.Owner.GrenadeCooldown.EndTime >= gs.Time)
			{
				return;
			}

			// Only a Ready or Reloading weapon can be lowered for a grenade. Any other phase
			// ignores the press.
			if (curWeapon.WeaponReady != null)
			{
				curWeapon.DelWeaponReady();
			}
			else if (curWeapon.WeaponReloading != null)
			{
				curWeapon.DelWeaponReloading();
			}
			else
			{
				return;
			}

			// The Lowering check sits before AddWeaponLowering so a selection is counted once.
			if (isServer && curWeapon.WeaponLowering == null)
			{
				gs.Score[avatarId].GrenadeUsage.GrenadeSelect++;
			}

			curWeapon.AddWeaponLowering();

		}



		private static TriggerState CalcTriggerState(TriggerState prevTrigger, Input input)

		{

			// Bits: 4 means the previous trigger had Pulled, 1 means aim is On now, 2 means
			// released now. Previously pulled with aim On gives 5, with aim Off gives 6, and not
			// pulled with aim Off gives 0.
			var trigger = 0;



			if ((prevTrigger & TriggerState.Pulled) != 0)

			{

				trigger |= 4;

			}



			if (input.AimMagnitude == AimMagnitude.On)

			{

				trigger |= 1; // Pulled now

			}

			else if ((trigger & 4) != 0 && input.AimMagnitude == AimMagnitude.Off)

			{

				// Input.AimMagnitude == Off

				trigger |= 2; // Released now

			}



			return (TriggerState)trigger;

		}



		private static float CalcMovementSpeed(CharacterStats stats, Input input)

		{

			// Aiming turns a run into a walk.
			if (input.MovementMagnitude == MovementMagnitude.Run && input.AimMagnitude == AimMagnitude.Off)

			{

				return stats.RunSpeed;

			}



			if (input.MovementMagnitude != MovementMagnitude.Stop)

			{

				return stats.WalkSpeed;

			}



			return 0f;

		}



		/// <summary>
		/// Only the server sets or clears the avatar's CurrentTarget from the input's target id. Id
		/// 0 means no target.
		/// </summary>
		private static void HandleShotTargetId(GameState gs, WorldState.Entity avatarEntity, Input input, bool isServer)
		{
			if (!isServer)
			{
				return;
			}

			if (input.ShotTargetId != 0)
			{
				avatarEntity.AddCurrentTarget().Target = gs.WorldState[input.ShotTargetId];
			}
			else
			{
				avatarEntity.DelCurrentTarget();
			}
		}

	}

}
