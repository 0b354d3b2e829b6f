/*
 * Copies component tables from another TableSet into this one, with one method per component type,
 * and resizes this set's entity array. Each copy method first calls CopyIds to copy the source
 * table's ids. Where a per-entry copy overload exists, the method then walks both tables'
 * ComponentValues in step, pairing each source value with the value at the same position here.
 * Tables whose method stops after CopyIds get no per-entry value copy. DiscardAndResizeEntities
 * grows or shrinks the entity slots, returning surplus Entity objects to the pool or taking new
 * ones from it.
 */
using System;
using System.Collections.Generic;
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState {
	public sealed partial class TableSet {
		private void CopyTimerSlowingEffect(TableSet ts2) {
			// CopyIds runs before the loop so that this table's ComponentValues can be enumerated
			// alongside the source's; the loop pairs entries purely by position.
			TimerSlowingEffect.CopyIds(ts2.TimerSlowingEffect);
			// The own enumerator is advanced by hand inside the foreach, once per source value,
			// without its MoveNext result being read; this relies on both tables yielding the same
			// number of values in the same order.
			using (IEnumerator<TimerSlowingEffect> own = TimerSlowingEffect.ComponentValues.GetEnumerator()) {
				foreach (TimerSlowingEffect other in ts2.TimerSlowingEffect.ComponentValues) {
					// An enumerator starts before its first element, so MoveNext must come before
					// Current on every pass, the first one included.
					own.MoveNext();
					// This calls the two-argument overload, which takes this table's value and the
					// source value, rather than recursing into this method.
					CopyTimerSlowingEffect(own.Current, other);
				}
			}
		}

		private void CopyTransform(TableSet ts2) {
			Transform.CopyIds(ts2.Transform);
			using (IEnumerator<Transform> own = Transform.ComponentValues.GetEnumerator()) {
				foreach (Transform other in ts2.Transform.ComponentValues) {
					own.MoveNext();
					CopyTransform(own.Current, other);
				}
			}
		}

		private void CopyTransformExact(TableSet ts2) {
			TransformExact.CopyIds(ts2.TransformExact);
			using (IEnumerator<TransformExact> own = TransformExact.ComponentValues.GetEnumerator()) {
				foreach (TransformExact other in ts2.TransformExact.ComponentValues) {
					own.MoveNext();
					CopyTransformExact(own.Current, other);
				}
			}
		}

		private void CopyWeapon(TableSet ts2) {
			Weapon.CopyIds(ts2.Weapon);
			using (IEnumerator<Weapon> own = Weapon.ComponentValues.GetEnumerator()) {
				foreach (Weapon other in ts2.Weapon.ComponentValues) {
					own.MoveNext();
					CopyWeapon(own.Current, other);
				}
			}
		}

		private void CopyWeaponAmmo(TableSet ts2) {
			WeaponAmmo.CopyIds(ts2.WeaponAmmo);
			using (IEnumerator<WeaponAmmo> own = WeaponAmmo.ComponentValues.GetEnumerator()) {
				foreach (WeaponAmmo other in ts2.WeaponAmmo.ComponentValues) {
					own.MoveNext();
					CopyWeaponAmmo(own.Current, other);
				}
			}
		}

		private void CopyWeaponCustomisation(TableSet ts2) {
			// Only the id set is copied for this table; no per-entry values are copied here.
			WeaponCustomisation.CopyIds(ts2.WeaponCustomisation);
		}

		private void CopyWeaponDamageChanging(TableSet ts2) {
			WeaponDamageChanging.CopyIds(ts2.WeaponDamageChanging);
			using (IEnumerator<WeaponDamageChanging> own = WeaponDamageChanging.ComponentValues.GetEnumerator()) {
				foreach (WeaponDamageChanging other in ts2.WeaponDamageChanging.ComponentValues) {
					own.MoveNext();
					CopyWeaponDamageChanging(own.Current, other);
				}
			}
		}

		private void CopyWeaponDamageCharge(TableSet ts2) {
			WeaponDamageCharge.CopyIds(ts2.WeaponDamageCharge);
		}

		private void CopyWeaponDamageReduction(TableSet ts2) {
			WeaponDamageReduction.CopyIds(ts2.WeaponDamageReduction);
			using (IEnumerator<WeaponDamageReduction> own = WeaponDamageReduction.ComponentValues.GetEnumerator()) {
				foreach (WeaponDamageReduction other in ts2.WeaponDamageReduction.ComponentValues) {
					own.MoveNext();
					CopyWeaponDamageReduction(own.Current, other);
				}
			}
		}

		private void CopyWeaponFloatingDamage(TableSet ts2) {
			WeaponFloatingDamage.CopyIds(ts2.WeaponFloatingDamage);
			using (IEnumerator<WeaponFloatingDamage> own = WeaponFloatingDamage.ComponentValues.GetEnumerator()) {
				foreach (WeaponFloatingDamage other in ts2.WeaponFloatingDamage.ComponentValues) {
					own.MoveNext();
					CopyWeaponFloatingDamage(own.Current, other);
				}
			}
		}

		private void CopyWeaponGetReady(TableSet ts2) {
			// Like the other single-call methods in this file, only ids are copied.
			WeaponGetReady.CopyIds(ts2.WeaponGetReady);
		}

		private void CopyWeaponHolstered(TableSet ts2) {
			WeaponHolstered.CopyIds(ts2.WeaponHolstered);
		}

		private void CopyWeaponHolstering(TableSet ts2) {
			WeaponHolstering.CopyIds(ts2.WeaponHolstering);
			using (IEnumerator<WeaponHolstering> own = WeaponHolstering.ComponentValues.GetEnumerator()) {
				foreach (WeaponHolstering other in ts2.WeaponHolstering.ComponentValues) {
					own.MoveNext();
					CopyWeaponHolstering(own.Current, other);
				}
			}
		}

		private void CopyWeaponLowered(TableSet ts2) {
			WeaponLowered.CopyIds(ts2.WeaponLowered);
		}

		private void CopyWeaponLowering(TableSet ts2) {
			WeaponLowering.CopyIds(ts2.WeaponLowering);
			using (IEnumerator<WeaponLowering> own = WeaponLowering.ComponentValues.GetEnumerator()) {
				foreach (WeaponLowering other in ts2.WeaponLowering.ComponentValues) {
					own.MoveNext();
					CopyWeaponLowering(own.Current, other);
				}
			}
		}

		private void CopyWeaponPowershot(TableSet ts2) {
			WeaponPowershot.CopyIds(ts2.WeaponPowershot);
		}

		private void CopyWeaponReady(TableSet ts2) {
			WeaponReady.CopyIds(ts2.WeaponReady);
		}

		private void CopyWeaponReloading(TableSet ts2) {
			WeaponReloading.CopyIds(ts2.WeaponReloading);
			using (IEnumerator<WeaponReloading> own = WeaponReloading.ComponentValues.GetEnumerator()) {
				foreach (WeaponReloading other in ts2.WeaponReloading.ComponentValues) {
					own.MoveNext();
					CopyWeaponReloading(own.Current, other);
				}
			}
		}

		private void CopyWeaponRising(TableSet ts2) {
			WeaponRising.CopyIds(ts2.WeaponRising);
			using (IEnumerator<WeaponRising> own = WeaponRising.ComponentValues.GetEnumerator()) {
				foreach (WeaponRising other in ts2.WeaponRising.ComponentValues) {
					own.MoveNext();
					CopyWeaponRising(own.Current, other);
				}
			}
		}

		private void CopyWeaponShooting(TableSet ts2) {
			WeaponShooting.CopyIds(ts2.WeaponShooting);
			using (IEnumerator<WeaponShooting> own = WeaponShooting.ComponentValues.GetEnumerator()) {
				foreach (WeaponShooting other in ts2.WeaponShooting.ComponentValues) {
					own.MoveNext();
					CopyWeaponShooting(own.Current, other);
				}
			}
		}

		private void CopyWeaponShotLastBullet(TableSet ts2) {
			WeaponShotLastBullet.CopyIds(ts2.WeaponShotLastBullet);
		}

		private void CopyWeaponStats(TableSet ts2) {
			WeaponStats.CopyIds(ts2.WeaponStats);
			using (IEnumerator<WeaponStats> own = WeaponStats.ComponentValues.GetEnumerator()) {
				foreach (WeaponStats other in ts2.WeaponStats.ComponentValues) {
					own.MoveNext();
					CopyWeaponStats(own.Current, other);
				}
			}
		}

		private void CopyWeaponUnholstering(TableSet ts2) {
			WeaponUnholstering.CopyIds(ts2.WeaponUnholstering);
			using (IEnumerator<WeaponUnholstering> own = WeaponUnholstering.ComponentValues.GetEnumerator()) {
				foreach (WeaponUnholstering other in ts2.WeaponUnholstering.ComponentValues) {
					own.MoveNext();
					CopyWeaponUnholstering(own.Current, other);
				}
			}
		}

		/// <summary>
		/// Sets the live entity count to size, releasing or acquiring pooled Entity objects for the
		/// slots that leave or enter the range.
		/// </summary>
		private void DiscardAndResizeEntities(int size) {
			// Shrinking keeps the arrays at their current length and returns only the dropped tail
			// to the pool; with a count of 10 and a size of 6, indices 6 through 9 are released.
			if (size < _entityCount) {
				for (int i = size; i < _entityCount; i++) {
					_pools.Entity.Release(_entityData[i]);
				}
			} else {
				// Capacity is checked against _entityIds, and new arrays are sized exactly to size
				// with no extra room. Only _entityData's first _entityCount entries are carried
				// over; the new _entityIds array starts zeroed.
				if (_entityIds.Length < size) {
					Entity[] oldData = _entityData;
					_entityIds = new uint[size];
					_entityData = new Entity[size];
					Array.Copy(oldData, _entityData, _entityCount);
				}
				// Each new slot gets a pooled Entity whose TableSet is pointed back at this set;
				// with a count of 4 and a size of 7, slots 4, 5 and 6 are filled.
				for (int i = _entityCount; i < size; i++) {
					_entityData[i] = _pools.Entity.Get();
					_entityData[i].TableSet = this;
				}
			}
			// The count is updated on both paths; when size equals the current count, neither loop
			// runs and nothing else changes.
			_entityCount = size;
		}
	}
}
