/*
 * ECS component holding a class Level and Name, following the same Reset, DifferForPack, == and
 * TableSet Copy pattern as the other RuleBook components. Neither field is a float, so
 * DifferForPack and == test the same two fields exactly and always agree.
 */
namespace Aftermath.Common.RuleBook {
	public sealed class Class : Aftermath.Common.ECS.IComponent {
		public int Level;
		public string Name;
		
		public void Reset() {
			Level = default(int);
			Name = default(string);
		}
		
		public static bool DifferForPack(Class c1, Class c2) {
			if (c1.Level != c2.Level) {
				return true;
			}
			// String != compares the contents ordinally, and two null Names count as equal.
			if (c1.Name != c2.Name) {
				return true;
			}
			return false;
		}
		
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		public override bool Equals(object obj) {
			return (obj is Class) && ((Class) obj) == this;
		}
		
		
		/// <summary>
		/// Deletes the target's component when the source entity has none. Otherwise it reuses or
		/// adds the target component and copies Level and the Name reference.
		/// </summary>
		public static void Copy(TableSet from, TableSet to, uint id) {
			Class fromComponent = from[id].Class;
			if (fromComponent == null) {
				to[id].DelClass();
				return;
			}
			Class toComponent = to[id].Class;
			if (toComponent == null) {
				toComponent = to[id].AddClass();
			}
			toComponent.Level = fromComponent.Level;
			toComponent.Name = fromComponent.Name;
		}

		public static bool operator ==(Class a, Class b) {
			if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) {
				return true;
			}
			if (ReferenceEquals(a, null) && !ReferenceEquals(b, null)) {
				return false;
			}
			if (!ReferenceEquals(a, null) && ReferenceEquals(b, null)) {
				return false;
			}
			if (a.Level != b.Level) {
				return false;
			}
			if (a.Name != b.Name) {
				return false;
			}
			return true;
		}

		public static bool operator !=(Class a, Class b) {
			return !(a == b);
		}
	}
}
