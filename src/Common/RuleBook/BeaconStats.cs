/*
 * Holds a beacon's settings as a TableSet component, using the same pattern as the other RuleBook
 * components: Reset, Copy, an exact DifferForPack and a tolerant ==.
 */
using System;
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.RuleBook {

	public sealed class BeaconStats : IComponent {
		/// <summary>
		/// in ticks
		/// </summary>
		public uint CaptureTime;
		public Vector2 Center;
		public string Name;
		public float Radius;

		public BeaconStats() {
		}

		public void Reset() {
			CaptureTime = 0;
			Center = new Vector2();
			Name = null;
			Radius = 0;
		}

		/// <summary>
		/// Name uses string value comparison, so two null names match; both arguments must be
		/// non-null.
		/// </summary>
		public static bool DifferForPack(BeaconStats c1, BeaconStats c2) {
			if (c1.CaptureTime != c2.CaptureTime) return true;
			if (c1.Center.x != c2.Center.x || c1.Center.y != c2.Center.y) return true;
			if (c1.Name != c2.Name) return true;
			if (c1.Radius != c2.Radius) return true;
			return false;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override bool Equals(object obj) {
			return obj is BeaconStats && (BeaconStats)obj == this;
		}

		/// <summary>
		/// A missing source component deletes the target's; otherwise the target's is created if
		/// absent and its four fields are overwritten.
		/// </summary>
		public static void Copy(TableSet from, TableSet to, uint id) {
			var c1 = from[id].BeaconStats;
			if (c1 == null) {
				to[id].DelBeaconStats();
				return;
			}
			var c2 = to[id].BeaconStats;
			if (c2 == null) {
				c2 = to[id].AddBeaconStats();
			}
			c2.CaptureTime = c1.CaptureTime;
			c2.Center = c1.Center;
			c2.Name = c1.Name;
			c2.Radius = c1.Radius;
		}

		/// <summary>
		/// CaptureTime and Name must match exactly; only Center and Radius get the 0.01 slack, so a
		/// radius of 2.0 equals 2.009 but not 2.02.
		/// </summary>
		public static bool operator ==(BeaconStats a, BeaconStats b) {
			if ((object)a == null && (object)b == null) return true;
			if ((object)a == null && (object)b != null) return false;
			if ((object)a != null && (object)b == null) return false;
			if (a.CaptureTime != b.CaptureTime) return false;
			if (Math.Abs(a.Center.x - b.Center.x) > 0.01f || Math.Abs(a.Center.y - b.Center.y) > 0.01f) return false;
			if (a.Name != b.Name) return false;
			if (Math.Abs(a.Radius - b.Radius) > 0.01f) return false;
			return true;
		}

		public static bool operator !=(BeaconStats a, BeaconStats b) {
			return !(a == b);
		}
	}
}
