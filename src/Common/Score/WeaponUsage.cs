/*
 * Stores two integer score counters for an entity and lets them be reset, compared by value and
 * copied between table sets. Equality and DifferForPack both compare ActiveTime and
 * DamageInflicted.
 */
namespace Aftermath.Common.Score {
    public sealed class WeaponUsage: ECS.IComponent {
		public int ActiveTime;
		public int DamageInflicted;

		#region ECS.IComponent implementation
		public void Reset()
		{
			ActiveTime = 0;
			DamageInflicted = 0;
		}
		/// <summary>
		/// Reports a difference when either counter differs; unlike ==, it reads both arguments
		/// directly, so neither may be null.
		/// </summary>
		public static bool DifferForPack(WeaponUsage c1, WeaponUsage c2)
		{
			if (c1.ActiveTime != c2.ActiveTime)
			{
				return true;
			}
			if (c1.DamageInflicted != c2.DamageInflicted)
			{
				return true;
			}
			return false;
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		public override bool Equals(object obj) {
			return obj is WeaponUsage && (WeaponUsage)obj == this;
		}
		/// <summary>
		/// An absent source component deletes the target's copy; otherwise the target is created if
		/// missing and both counters are overwritten.
		/// </summary>
		public static void Copy(TableSet from, TableSet to, uint id) {
      var fromDefault = from[id].WeaponUsage;

      if (fromDefault == null) {
        to[id].DelWeaponUsage();
        return;
      }

      var toDefault = to[id].WeaponUsage;

      if (toDefault == null) {
        toDefault = to[id].AddWeaponUsage();
      }

      toDefault.ActiveTime = fromDefault.ActiveTime;
      toDefault.DamageInflicted = fromDefault.DamageInflicted;
    }
		public static bool operator == (WeaponUsage a, WeaponUsage b) {
      // Casting to object makes these null checks compare references instead of recursing into
      // this operator.
      if ((object)a == null && (object)b == null) {
        return true;
      } else if ((object)a == null && (object)b != null) {
        return false;
      } else if ((object)a != null && (object)b == null) {
        return false;
      } else {
        if (a.ActiveTime != b.ActiveTime) {

          return false;
        }

        if (a.DamageInflicted != b.DamageInflicted) {

          return false;
        }

        return true;
      }
    }
		public static bool operator != (WeaponUsage a, WeaponUsage b) {
      return !(a == b);
    }
		#endregion
  }
}
