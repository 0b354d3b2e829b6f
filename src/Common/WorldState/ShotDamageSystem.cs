/*
 * Converts each ShotTarget mark, together with the ShotDamage on the same entity, into a new
 * Damage entity credited to the weapon's owner. It then applies the weapon's burning and slowing
 * effects and removes both components. Effects live on entities whose ids are derived from the
 * shooter, the target and the effect value, so repeat hits on the same pair ask for the same id,
 * and the null checks add components only when that entity lacks them.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.RuleBook;
using Aftermath.Common.Utils;
using Aftermath.Common.WorldState.DamageSystems;
using Aftermath.Common.WorldState.Healing;
using Volatile;

namespace Aftermath.Common.WorldState
{
	public sealed class ShotDamageSystem : ExecutableSystem
	{
		public ShotDamageSystem()
		{
		}

		public override void Execute(GameState gs)
		{
			DeferredDeleter shotTargetDeleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.ShotTarget);
			DeferredDeleter shotDamageDeleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.ShotDamage);

			foreach (var shotTargetPair in gs.WorldState.ShotTarget)
			{
				uint shotTargetId = shotTargetPair.Key;
				ShotTarget shotTarget = shotTargetPair.Value;

				Entity target = shotTarget.TargetEntity;
				Entity weaponEntity = shotTarget.ShotEntity;
				Weapon weapon = gs.WorldState.Weapon[weaponEntity.Id];
				Entity shooter = weapon.Owner;

				WeaponStats weaponStats = gs.WorldState.WeaponStats[weaponEntity.Id];

				ShotDamage shotDamage = gs.WorldState.ShotDamage[shotTargetId];
				uint damageValue = shotDamage.Value;
				DamageType damageType = shotDamage.DamageType;

				Damage damageEntity = gs.WorldState.CreateEntity().AddDamage(target, shooter, null, damageValue, false, damageType, weaponEntity.Id);
				damageEntity.DamageProgress = shotDamage.DamageChargeProgress;

				ProcessedEffects(gs, weaponStats, target , weapon.Owner,weaponEntity.Id);
                
				shotTargetDeleter.Delete(shotTargetId);
				shotDamageDeleter.Delete(shotTargetId);
			}
		}

		private void ProcessedEffects(GameState gs, WeaponStats stats, Entity target, Entity shooter, uint weaponId)
		{
			if (stats.BurningEffectEnabled)
			{
				// Example: shooter 5 hitting target 42 uses id 5042.
				uint burningEntitiesId = (shooter.Id * 1000) + target.Id;
				Entity burningEntity = gs.WorldState.CreateEntity(burningEntitiesId);

				TimerBurningEffect timerBurningEffect = burningEntity.TimerBurningEffect;
				StaticBurningEffect staticBurningEffect = burningEntity.StaticBurningEffect;

				if (burningEntity.StaticBurningEffect == null)
				{
					staticBurningEffect = burningEntity.AddStaticBurningEffect(target.Id, shooter.Id, (int)(stats.BurningEffectTick * 30f), weaponId);
				}

				if (timerBurningEffect == null)
				{
					timerBurningEffect = burningEntity.AddTimerBurningEffect();
				}
				
				uint weaponInstanceId = gs.WorldState.Weapon[weaponId].ItemInstanceId;
				RuleBook.WeaponModifier weaponModifier = gs.RuleBook.WeaponModifier[weaponInstanceId];
				float damagePerSecond = Utils.WeaponUtils.ComputeDamagePerSecond(weaponModifier);
				int durationConvertIntoGpsTick = (int)(stats.BurningEffectDuration * 30f);
				// Each hit restarts the burning window and resets TotalDamage.
				timerBurningEffect.StartTime = gs.Time;
				timerBurningEffect.FinishTime = gs.Time + durationConvertIntoGpsTick;
				// Initial burn damage scales the weapon modifier's damage per second by
				// BurningEffectValue and by the damage modifier from DamageUtils.
				timerBurningEffect.InitBurningDamage = (uint)(damagePerSecond * stats.BurningEffectValue * DamageUtils.GetDamageAffectedModifier(gs, weaponId));
				// Integer division by the number of burn ticks: a 3 s duration is 90 ticks and a
				// 15-tick BurningTick gives 6, so an initial 120 yields 20 per tick.
				timerBurningEffect.PerTickDamage = timerBurningEffect.InitBurningDamage / (uint)(durationConvertIntoGpsTick / staticBurningEffect.BurningTick);
				timerBurningEffect.TotalDamage = 0;
			}
			
			if (stats.SlowEffectEnabled)
			{
				if (target.Avatar != null)
				{
					RuleBook.CharacterConfig characterConfig = gs.RuleBook[1u].CharacterConfig;
					// The start and end of the slow are shifted by the target's client delta time,
					// which is at least MovementEffectMinDelta.
					int deltaTime = System.Math.Max(target.Avatar.DeltaTimeWithClient, characterConfig.MovementEffectMinDelta);
					// Example: target 7 with SlowEffectValue 0.25 uses id 7025, so different slow
					// values on one target get separate entities.
					uint slowEntityId = (uint)((target.Id * 1000) + System.Math.Abs(stats.SlowEffectValue * 100));
					Entity slowEntity = gs.WorldState.CreateEntity(slowEntityId);

					if (slowEntity.StaticSlowingEffect == null)
					{
						slowEntity.AddStaticSlowingEffect(target.Id, stats.SlowEffectValue);
					}

					TimerSlowingEffect timerSlowEffect = slowEntity.TimerSlowingEffect;
					if (timerSlowEffect == null)
					{
						timerSlowEffect = slowEntity.AddTimerSlowingEffect();
						// StartTime is set only when the timer is first added; every hit extends
						// FinishTime.
						timerSlowEffect.StartTime = gs.Time + deltaTime;
					}
					timerSlowEffect.FinishTime = gs.Time + deltaTime + (int)(stats.SlowEffectDuration * 30f);
				}
			}
		}
	}
}
