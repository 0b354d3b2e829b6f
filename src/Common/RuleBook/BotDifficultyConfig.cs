/*
 * Holds one set of bot difficulty tunables as a TableSet component: an int level plus float
 * intervals, delays and probabilities. Reset returns all nine fields to zero, and Copy mirrors the
 * component for one id between TableSets. DifferForPack flags any exact field change, and ==
 * treats two configs as equal when the int matches and every float lies within 0.01.
 */
using System;
using Aftermath.Common.ECS;
using Volatile;

namespace Aftermath.Common.RuleBook {

	public sealed class BotDifficultyConfig : IComponent {
		/// <summary>
		/// Compared exactly by both DifferForPack and ==, unlike the float fields below.
		/// </summary>
		public int DifficultyValue;
		public float DoNothingIntervalSeconds;
		/// <summary>
		/// Probabilities share the 0.01 tolerance in ==, so 0.30 and 0.305 compare equal while
		/// DifferForPack still reports them as different.
		/// </summary>
		public float DoNothingProbability;
		/// <summary>
		/// если цель не изменилась, через (это время) начинаем стрелять по кому угодно
		/// </summary>
		public float DropSameTargetPeriodSeconds;
		public float DropShootingProbability;
		public float GrenadeThrowingDelay;
		public float Precision;
		public float ReactionChance;
		/// <summary>
		/// по истечении периода, начинает стрелять стволом (и метать гранату), если есть невидимая цель под стволом (и просто целью, если применимо)
		/// </summary>
		public float SwitchToBarrelShootingProbability;

		public BotDifficultyConfig() {
		}

		/// <summary>
		/// After Reset every probability and interval is 0, so a reset config compares equal to a
		/// newly constructed one.
		/// </summary>
		public void Reset() {
			DifficultyValue = 0;
			DoNothingIntervalSeconds = 0;
			DoNothingProbability = 0;
			DropSameTargetPeriodSeconds = 0;
			DropShootingProbability = 0;
			GrenadeThrowingDelay = 0;
			Precision = 0;
			ReactionChance = 0;
			SwitchToBarrelShootingProbability = 0;
		}

		/// <summary>
		/// Stops at the first exact mismatch; a NaN in any float field always reports a difference,
		/// since NaN never equals itself.
		/// </summary>
		public static bool DifferForPack(BotDifficultyConfig c1, BotDifficultyConfig c2) {
			if (c1.DifficultyValue != c2.DifficultyValue) return true;
			if (c1.DoNothingIntervalSeconds != c2.DoNothingIntervalSeconds) return true;
			if (c1.DoNothingProbability != c2.DoNothingProbability) return true;
			if (c1.DropSameTargetPeriodSeconds != c2.DropSameTargetPeriodSeconds) return true;
			if (c1.DropShootingProbability != c2.DropShootingProbability) return true;
			if (c1.GrenadeThrowingDelay != c2.GrenadeThrowingDelay) return true;
			if (c1.Precision != c2.Precision) return true;
			if (c1.ReactionChance != c2.ReactionChance) return true;
			if (c1.SwitchToBarrelShootingProbability != c2.SwitchToBarrelShootingProbability) return true;
			return false;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// <summary>
		/// Equals defers to ==, so it inherits the 0.01 float tolerance.
		/// </summary>
		public override bool Equals(object obj) {
			return obj is BotDifficultyConfig && (BotDifficultyConfig)obj == this;
		}

		/// <summary>
		/// A missing source component means the target component is deleted; otherwise an existing
		/// target component is kept and all nine of its fields are overwritten.
		/// </summary>
		public static void Copy(TableSet from, TableSet to, uint id) {
			var c1 = from[id].BotDifficultyConfig;
			if (c1 == null) {
				to[id].DelBotDifficultyConfig();
				return;
			}
			var c2 = to[id].BotDifficultyConfig;
			if (c2 == null) {
				c2 = to[id].AddBotDifficultyConfig();
			}
			c2.DifficultyValue = c1.DifficultyValue;
			c2.DoNothingIntervalSeconds = c1.DoNothingIntervalSeconds;
			c2.DoNothingProbability = c1.DoNothingProbability;
			c2.DropSameTargetPeriodSeconds = c1.DropSameTargetPeriodSeconds;
			c2.DropShootingProbability = c1.DropShootingProbability;
			c2.GrenadeThrowingDelay = c1.GrenadeThrowingDelay;
			c2.Precision = c1.Precision;
			c2.ReactionChance = c1.ReactionChance;
			c2.SwitchToBarrelShootingProbability = c1.SwitchToBarrelShootingProbability;
		}

		/// <summary>
		/// Null handling comes first: two nulls are equal and one null is not. The field checks
		/// then run only on non-null operands.
		/// </summary>
		public static bool operator ==(BotDifficultyConfig a, BotDifficultyConfig b) {
			if ((object)a == null && (object)b == null) return true;
			if ((object)a == null && (object)b != null) return false;
			if ((object)a != null && (object)b == null) return false;
			if (a.DifficultyValue != b.DifficultyValue) return false;
			if (Math.Abs(a.DoNothingIntervalSeconds - b.DoNothingIntervalSeconds) > 0.01f) return false;
			if (Math.Abs(a.DoNothingProbability - b.DoNothingProbability) > 0.01f) return false;
			if (Math.Abs(a.DropSameTargetPeriodSeconds - b.DropSameTargetPeriodSeconds) > 0.01f) return false;
			if (Math.Abs(a.DropShootingProbability - b.DropShootingProbability) > 0.01f) return false;
			if (Math.Abs(a.GrenadeThrowingDelay - b.GrenadeThrowingDelay) > 0.01f) return false;
			if (Math.Abs(a.Precision - b.Precision) > 0.01f) return false;
			if (Math.Abs(a.ReactionChance - b.ReactionChance) > 0.01f) return false;
			if (Math.Abs(a.SwitchToBarrelShootingProbability - b.SwitchToBarrelShootingProbability) > 0.01f) return false;
			return true;
		}

		public static bool operator !=(BotDifficultyConfig a, BotDifficultyConfig b) {
			return !(a == b);
		}
	}
}
