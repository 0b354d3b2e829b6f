/*
 * Holds shared bot settings as a TableSet component: an Enabled switch, an int grid size, and
 * float weights and timings for barrier, explosive and healing choices. Reset clears everything,
 * including turning Enabled off. Copy mirrors one id's component into another TableSet or removes
 * it there. DifferForPack compares all eighteen fields exactly, while == compares the two
 * non-float fields exactly and the sixteen floats within 0.01.
 */
using System;
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.RuleBook {

	public sealed class BotsCommonConfig : IComponent {
		/// <summary>
		/// The six barrier weights, like the explosive and healing weights below, are compared with
		/// a 0.01 tolerance in ==, so 1.000 and 1.008 count as equal.
		/// </summary>
		public float BarrierAllyWeight;
		public float BarrierInSightWeight;
		public float BarrierSelfAndAllyWeight;
		public float BarrierSelfAndTwoAlliesWeight;
		public float BarrierSelfWeight;
		public float BarrierTwoAlliesWeight;
		/// <summary>
		/// Compared exactly; Reset sets it to false, the same value a freshly constructed instance
		/// has.
		/// </summary>
		public bool Enabled;
		public float ExplosiveOneTargetWeight;
		public float ExplosiveThreeTargetWeight;
		public float ExplosiveTwoTargetWeight;
		public float HealingOneAllyWeight;
		public float HealingSelfAndOneAllyWeight;
		public float HealingSelfAndTwoAlliesWeight;
		public float HealingSelfWeight;
		public float HealingTwoAlliesWeight;
		/// <summary>
		/// An int, so == requires an exact match rather than the 0.01 float slack.
		/// </summary>
		public int NavigationGridSize;
		public float SecondsToReplaceInactivePlayer;
		public float UpdatePathIntervalSeconds;

		public BotsCommonConfig() {
		}

		/// <summary>
		/// Clears every field to its default, leaving the component in the state a new instance
		/// starts in.
		/// </summary>
		public void Reset() {
			BarrierAllyWeight = 0;
			BarrierInSightWeight = 0;
			BarrierSelfAndAllyWeight = 0;
			BarrierSelfAndTwoAlliesWeight = 0;
			BarrierSelfWeight = 0;
			BarrierTwoAlliesWeight = 0;
			Enabled = false;
			ExplosiveOneTargetWeight = 0;
			ExplosiveThreeTargetWeight = 0;
			ExplosiveTwoTargetWeight = 0;
			HealingOneAllyWeight = 0;
			HealingSelfAndOneAllyWeight = 0;
			HealingSelfAndTwoAlliesWeight = 0;
			HealingSelfWeight = 0;
			HealingTwoAlliesWeight = 0;
			NavigationGridSize = 0;
			SecondsToReplaceInactivePlayer = 0;
			UpdatePathIntervalSeconds = 0;
		}

		/// <summary>
		/// Neither argument may be null. Returns true at the first field that is not exactly equal,
		/// so a weight moving from 1.000 to 1.005 is reported here even though == would still call
		/// the configs equal.
		/// </summary>
		public static bool DifferForPack(BotsCommonConfig c1, BotsCommonConfig c2) {
			if (c1.BarrierAllyWeight != c2.BarrierAllyWeight) return true;
			if (c1.BarrierInSightWeight != c2.BarrierInSightWeight) return true;
			if (c1.BarrierSelfAndAllyWeight != c2.BarrierSelfAndAllyWeight) return true;
			if (c1.BarrierSelfAndTwoAlliesWeight != c2.BarrierSelfAndTwoAlliesWeight) return true;
			if (c1.BarrierSelfWeight != c2.BarrierSelfWeight) return true;
			if (c1.BarrierTwoAlliesWeight != c2.BarrierTwoAlliesWeight) return true;
			if (c1.Enabled != c2.Enabled) return true;
			if (c1.ExplosiveOneTargetWeight != c2.ExplosiveOneTargetWeight) return true;
			if (c1.ExplosiveThreeTargetWeight != c2.ExplosiveThreeTargetWeight) return true;
			if (c1.ExplosiveTwoTargetWeight != c2.ExplosiveTwoTargetWeight) return true;
			if (c1.HealingOneAllyWeight != c2.HealingOneAllyWeight) return true;
			if (c1.HealingSelfAndOneAllyWeight != c2.HealingSelfAndOneAllyWeight) return true;
			if (c1.HealingSelfAndTwoAlliesWeight != c2.HealingSelfAndTwoAlliesWeight) return true;
			if (c1.HealingSelfWeight != c2.HealingSelfWeight) return true;
			if (c1.HealingTwoAlliesWeight != c2.HealingTwoAlliesWeight) return true;
			if (c1.NavigationGridSize != c2.NavigationGridSize) return true;
			if (c1.SecondsToReplaceInactivePlayer != c2.SecondsToReplaceInactivePlayer) return true;
			if (c1.UpdatePathIntervalSeconds != c2.UpdatePathIntervalSeconds) return true;
			return false;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// <summary>
		/// Equals routes through ==, so only another BotsCommonConfig can be equal.
		/// </summary>
		public override bool Equals(object obj) {
			return obj is BotsCommonConfig && (BotsCommonConfig)obj == this;
		}

		/// <summary>
		/// If the source id has no component, the target's is deleted so the two TableSets agree;
		/// otherwise the target component is added when missing and all eighteen fields are
		/// overwritten.
		/// </summary>
		public static void Copy(TableSet from, TableSet to, uint id) {
			var c1 = from[id].BotsCommonConfig;
			if (c1 == null) {
				to[id].DelBotsCommonConfig();
				return;
			}
			var c2 = to[id].BotsCommonConfig;
			if (c2 == null) {
				c2 = to[id].AddBotsCommonConfig();
			}
			c2.BarrierAllyWeight = c1.BarrierAllyWeight;
			c2.BarrierInSightWeight = c1.BarrierInSightWeight;
			c2.BarrierSelfAndAllyWeight = c1.BarrierSelfAndAllyWeight;
			c2.BarrierSelfAndTwoAlliesWeight = c1.BarrierSelfAndTwoAlliesWeight;
			c2.BarrierSelfWeight = c1.BarrierSelfWeight;
			c2.BarrierTwoAlliesWeight = c1.BarrierTwoAlliesWeight;
			c2.Enabled = c1.Enabled;
			c2.ExplosiveOneTargetWeight = c1.ExplosiveOneTargetWeight;
			c2.ExplosiveThreeTargetWeight = c1.ExplosiveThreeTargetWeight;
			c2.ExplosiveTwoTargetWeight = c1.ExplosiveTwoTargetWeight;
			c2.HealingOneAllyWeight = c1.HealingOneAllyWeight;
			c2.HealingSelfAndOneAllyWeight = c1.HealingSelfAndOneAllyWeight;
			c2.HealingSelfAndTwoAlliesWeight = c1.HealingSelfAndTwoAlliesWeight;
			c2.HealingSelfWeight = c1.HealingSelfWeight;
			c2.HealingTwoAlliesWeight = c1.HealingTwoAlliesWeight;
			c2.NavigationGridSize = c1.NavigationGridSize;
			c2.SecondsToReplaceInactivePlayer = c1.SecondsToReplaceInactivePlayer;
			c2.UpdatePathIntervalSeconds = c1.UpdatePathIntervalSeconds;
		}

		/// <summary>
		/// Null cases resolve first. Each float then passes when its absolute difference is at most
		/// 0.01, so 0.50 against 0.505 is equal and 0.50 against 0.52 is not.
		/// </summary>
		public static bool operator ==(BotsCommonConfig a, BotsCommonConfig b) {
			if ((object)a == null && (object)b == null) return true;
			if ((object)a == null && (object)b != null) return false;
			if ((object)a != null && (object)b == null) return false;
			if (Math.Abs(a.BarrierAllyWeight - b.BarrierAllyWeight) > 0.01f) return false;
			if (Math.Abs(a.BarrierInSightWeight - b.BarrierInSightWeight) > 0.01f) return false;
			if (Math.Abs(a.BarrierSelfAndAllyWeight - b.BarrierSelfAndAllyWeight) > 0.01f) return false;
			if (Math.Abs(a.BarrierSelfAndTwoAlliesWeight - b.BarrierSelfAndTwoAlliesWeight) > 0.01f) return false;
			if (Math.Abs(a.BarrierSelfWeight - b.BarrierSelfWeight) > 0.01f) return false;
			if (Math.Abs(a.BarrierTwoAlliesWeight - b.BarrierTwoAlliesWeight) > 0.01f) return false;
			// Enabled must match exactly; a disabled config and an enabled config are never equal,
			// whatever their weights.
			if (a.Enabled != b.Enabled) return false;
			if (Math.Abs(a.ExplosiveOneTargetWeight - b.ExplosiveOneTargetWeight) > 0.01f) return false;
			if (Math.Abs(a.ExplosiveThreeTargetWeight - b.ExplosiveThreeTargetWeight) > 0.01f) return false;
			if (Math.Abs(a.ExplosiveTwoTargetWeight - b.ExplosiveTwoTargetWeight) > 0.01f) return false;
			if (Math.Abs(a.HealingOneAllyWeight - b.HealingOneAllyWeight) > 0.01f) return false;
			if (Math.Abs(a.HealingSelfAndOneAllyWeight - b.HealingSelfAndOneAllyWeight) > 0.01f) return false;
			if (Math.Abs(a.HealingSelfAndTwoAlliesWeight - b.HealingSelfAndTwoAlliesWeight) > 0.01f) return false;
			if (Math.Abs(a.HealingSelfWeight - b.HealingSelfWeight) > 0.01f) return false;
			if (Math.Abs(a.HealingTwoAlliesWeight - b.HealingTwoAlliesWeight) > 0.01f) return false;
			if (a.NavigationGridSize != b.NavigationGridSize) return false;
			if (Math.Abs(a.SecondsToReplaceInactivePlayer - b.SecondsToReplaceInactivePlayer) > 0.01f) return false;
			if (Math.Abs(a.UpdatePathIntervalSeconds - b.UpdatePathIntervalSeconds) > 0.01f) return false;
			return true;
		}

		/// <summary>
		/// Negates ==, so inequality uses the same 0.01 tolerance.
		/// </summary>
		public static bool operator !=(BotsCommonConfig a, BotsCommonConfig b) {
			return !(a == b);
		}
	}
}
