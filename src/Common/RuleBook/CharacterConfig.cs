/*
 * Holds character settings as a TableSet component: an aim-assist flag, collider size, a heal
 * bonus and two int values. Reset zeroes them, and Copy mirrors the component for one id between
 * TableSets or deletes it from the target. DifferForPack checks all seven fields exactly, while ==
 * uses exact checks for the bool and ints and a 0.01 tolerance for the four floats.
 */
using System;
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.RuleBook {

	public sealed class CharacterConfig : IComponent {
		public bool AimAssistDelayWorksOnBarrelsOnly;
		public float AimAssistEnableTimeSeconds;
		public float ColliderHeight;
		public float ColliderRadius;
		public float CooperativeHealBonus;
		public int MovementEffectMinDelta;
		/// <summary>
		/// SpawnInvincibilitySeconds is an int, so == compares it exactly, even though
		/// AimAssistEnableTimeSeconds, also in seconds, is a float with 0.01 slack.
		/// </summary>
		public int SpawnInvincibilitySeconds;

		public CharacterConfig() {
		}

		public void Reset() {
			AimAssistDelayWorksOnBarrelsOnly = false;
			AimAssistEnableTimeSeconds = 0;
			ColliderHeight = 0;
			ColliderRadius = 0;
			CooperativeHealBonus = 0;
			MovementEffectMinDelta = 0;
			SpawnInvincibilitySeconds = 0;
		}

		/// <summary>
		/// Requires non-null arguments; any exact difference, such as ColliderRadius 0.5 against
		/// 0.501, returns true.
		/// </summary>
		public static bool DifferForPack(CharacterConfig c1, CharacterConfig c2) {
			if (c1.AimAssistDelayWorksOnBarrelsOnly != c2.AimAssistDelayWorksOnBarrelsOnly) return true;
			if (c1.AimAssistEnableTimeSeconds != c2.AimAssistEnableTimeSeconds) return true;
			if (c1.ColliderHeight != c2.ColliderHeight) return true;
			if (c1.ColliderRadius != c2.ColliderRadius) return true;
			if (c1.CooperativeHealBonus != c2.CooperativeHealBonus) return true;
			if (c1.MovementEffectMinDelta != c2.MovementEffectMinDelta) return true;
			if (c1.SpawnInvincibilitySeconds != c2.SpawnInvincibilitySeconds) return true;
			return false;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override bool Equals(object obj) {
			return obj is CharacterConfig && (CharacterConfig)obj == this;
		}

		/// <summary>
		/// Reuses an existing target component rather than replacing it, overwriting its seven
		/// fields from the source.
		/// </summary>
		public static void Copy(TableSet from, TableSet to, uint id) {
			var c1 = from[id].CharacterConfig;
			if (c1 == null) {
				to[id].DelCharacterConfig();
				return;
			}
			var c2 = to[id].CharacterConfig;
			if (c2 == null) {
				c2 = to[id].AddCharacterConfig();
			}
			c2.AimAssistDelayWorksOnBarrelsOnly = c1.AimAssistDelayWorksOnBarrelsOnly;
			c2.AimAssistEnableTimeSeconds = c1.AimAssistEnableTimeSeconds;
			c2.ColliderHeight = c1.ColliderHeight;
			c2.ColliderRadius = c1.ColliderRadius;
			c2.CooperativeHealBonus = c1.CooperativeHealBonus;
			c2.MovementEffectMinDelta = c1.MovementEffectMinDelta;
			c2.SpawnInvincibilitySeconds = c1.SpawnInvincibilitySeconds;
		}

		/// <summary>
		/// Example: ColliderHeight 1.8 against 1.805 passes, but MovementEffectMinDelta 3 against 4
		/// fails, because ints get no tolerance.
		/// </summary>
		public static bool operator ==(CharacterConfig a, CharacterConfig b) {
			if ((object)a == null && (object)b == null) return true;
			if ((object)a == null && (object)b != null) return false;
			if ((object)a != null && (object)b == null) return false;
			if (a.AimAssistDelayWorksOnBarrelsOnly != b.AimAssistDelayWorksOnBarrelsOnly) return false;
			if (Math.Abs(a.AimAssistEnableTimeSeconds - b.AimAssistEnableTimeSeconds) > 0.01f) return false;
			if (Math.Abs(a.ColliderHeight - b.ColliderHeight) > 0.01f) return false;
			if (Math.Abs(a.ColliderRadius - b.ColliderRadius) > 0.01f) return false;
			if (Math.Abs(a.CooperativeHealBonus - b.CooperativeHealBonus) > 0.01f) return false;
			if (a.MovementEffectMinDelta != b.MovementEffectMinDelta) return false;
			if (a.SpawnInvincibilitySeconds != b.SpawnInvincibilitySeconds) return false;
			return true;
		}

		/// <summary>
		/// Negation of ==, so float differences up to 0.01 are not reported.
		/// </summary>
		public static bool operator !=(CharacterConfig a, CharacterConfig b) {
			return !(a == b);
		}
	}
}
