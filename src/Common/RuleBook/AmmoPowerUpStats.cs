/*
 * Holds an ammo power-up's settings as a component kept in TableSet rows by entity id. Reset
 * zeroes every field, and Copy mirrors one id's component from one TableSet into another, adding
 * or deleting the target as needed. Two comparisons coexist: DifferForPack checks every field
 * exactly, while == and Equals allow a 0.01 slack on floats.
 */
using System;
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.RuleBook {

	public sealed class AmmoPowerUpStats : IComponent {

		/// <summary>
		/// in % of max capacity
		/// </summary>
		public float AmmoCountPercent;
		/// <summary>
		/// WeaponSlot for "ammo powerUp"
		/// </summary>
		public WeaponSlot AmmoPowerUpType;
		public Vector2 Center;
		public float ColliderRadius;
		public float RespawnTime;
		public float StartSpawnTime;

		public AmmoPowerUpStats() {
		}

		public void Reset() {
			AmmoCountPercent = 0;
			AmmoPowerUpType = WeaponSlot.Default;
			Center = new Vector2();
			ColliderRadius = 0;
			RespawnTime = 0;
			StartSpawnTime = 0;
		}

		/// <summary>
		/// Both arguments must be non-null, as fields are read without checks. Returns true at the
		/// first field that differs exactly, so a change of 0.001 counts here even though ==
		/// ignores it.
		/// </summary>
		public static bool DifferForPack(AmmoPowerUpStats c1, AmmoPowerUpStats c2) {
			if (c1.AmmoCountPercent != c2.AmmoCountPercent) return true;
			if (c1.AmmoPowerUpType != c2.AmmoPowerUpType) return true;
			if (c1.Center.x != c2.Center.x || c1.Center.y != c2.Center.y) return true;
			if (c1.ColliderRadius != c2.ColliderRadius) return true;
			if (c1.RespawnTime != c2.RespawnTime) return true;
			if (c1.StartSpawnTime != c2.StartSpawnTime) return true;
			return false;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override bool Equals(object obj) {
			return obj is AmmoPowerUpStats && (AmmoPowerUpStats)obj == this;
		}

		/// <summary>
		/// Afterwards the target row holds the component only if the source does; an existing
		/// target component is reused and overwritten field by field.
		/// </summary>
		public static void Copy(TableSet from, TableSet to, uint id) {
			var c1 = from[id].AmmoPowerUpStats;
			if (c1 == null) {
				to[id].DelAmmoPowerUpStats();
				return;
			}
			var c2 = to[id].AmmoPowerUpStats;
			if (c2 == null) {
				c2 = to[id].AddAmmoPowerUpStats();
			}
			c2.AmmoCountPercent = c1.AmmoCountPercent;
			c2.AmmoPowerUpType = c1.AmmoPowerUpType;
			c2.Center = c1.Center;
			c2.ColliderRadius = c1.ColliderRadius;
			c2.RespawnTime = c1.RespawnTime;
			c2.StartSpawnTime = c1.StartSpawnTime;
		}

		/// <summary>
		/// Example: AmmoCountPercent 50 against 50.005 differs by about 0.005, which is not above
		/// 0.01, so the two compare equal; the WeaponSlot value is compared exactly.
		/// </summary>
		public static bool operator ==(AmmoPowerUpStats a, AmmoPowerUpStats b) {
			if ((object)a == null && (object)b == null) return true;
			if ((object)a == null && (object)b != null) return false;
			if ((object)a != null && (object)b == null) return false;
			if (Math.Abs(a.AmmoCountPercent - b.AmmoCountPercent) > 0.01f) return false;
			if (a.AmmoPowerUpType != b.AmmoPowerUpType) return false;
			if (Math.Abs(a.Center.x - b.Center.x) > 0.01f || Math.Abs(a.Center.y - b.Center.y) > 0.01f) return false;
			if (Math.Abs(a.ColliderRadius - b.ColliderRadius) > 0.01f) return false;
			if (Math.Abs(a.RespawnTime - b.RespawnTime) > 0.01f) return false;
			if (Math.Abs(a.StartSpawnTime - b.StartSpawnTime) > 0.01f) return false;
			return true;
		}

		public static bool operator !=(AmmoPowerUpStats a, AmmoPowerUpStats b) {
			return !(a == b);
		}
	}
}
