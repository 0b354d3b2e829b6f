/*
 * Keeps each aiming avatar's aim-assist target. It gathers aimable entities that pass the
 * validator within the weapon's assist cone and distance, picks the one closest to the facing
 * direction and writes it into CurrentTarget. The candidate list is a reused field filled by
 * SelectPotentialTargets and read again by SelectTarget, so both must run in that order within one
 * call. Switching between two targets that are both still valid waits on a cooldown held in
 * CurrentTarget.FinishTime.
 */
using System.Collections.Generic;
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;
using Aftermath.Common.Physics;
using Aftermath.Common.RuleBook;
using Volatile;

namespace Aftermath.Common.WorldState.Shooting
{
	public sealed class SelectingTargetSystem : ExecutableSystem
	{
		private readonly TargetValidator _targetValidator;
		private readonly List<Target> _potentialTargets;

		public SelectingTargetSystem(PhysicsWorld physics)
		{
			_targetValidator = new TargetValidator(physics, true, true);
			_potentialTargets = new List<Target>(10);
		}

		/// <summary>
		/// All work is done per avatar; the whole-world pass does nothing.
		/// </summary>
		public override void Execute(GameState gs)
		{
		}

		public override void Execute(GameState gs, uint avatarId)
		{
			Aiming aiming = gs.WorldState.Aiming[avatarId];

			if (aiming != null)
			{
				Entity aimerEntity = gs.WorldState[avatarId];
				WeaponStats weaponStats = aimerEntity.CurrentWeapon.Weapon.WeaponStats;

				ChooseTarget(gs, aimerEntity, weaponStats);
			}
		}

		private void ChooseTarget(GameState gs, Entity aimerEntity, WeaponStats weaponStats)
		{
			Transform aimerTransform = aimerEntity.Transform;
			Vector2 aimerDirection = aimerTransform.Angle.GetDirection();

			SelectPotentialTargets(gs, aimerEntity, weaponStats, aimerDirection);

			if (_potentialTargets.Count == 0)
			{
				aimerEntity.DelCurrentTarget();
				return;
			}

			// select main target
			Target selectedTarget = SelectedMainPotentialTarget(aimerTransform, aimerDirection);

			// write result
			SelectTarget(gs, aimerEntity, selectedTarget);
		}

		private void SelectPotentialTargets(GameState gs, Entity aimerEntity, WeaponStats weaponStats, Vector2 aimerDirection)
		{
			_potentialTargets.Clear();

			foreach (uint targetId in gs.WorldState.Aimable.ComponentIds)
			{
				Entity targetEntity = gs.WorldState[targetId];

				int result = _targetValidator.ValidateTargetAvailability(
					gs, targetEntity, aimerEntity, 0, weaponStats.AimingAssistConeAngle, weaponStats.ShotDistance, aimerDirection, false);

				bool closeCombat = false;

				// A result of 6 on an avatar triggers a second check with the close-combat cone
				// and distance; the flag is set even if that check also fails, but then the target
				// is skipped.
				if (result == 6 && targetEntity.Avatar != null)
				{
					result = _targetValidator.ValidateTargetAvailability(
						gs, targetEntity, aimerEntity, 0, weaponStats.CloseCombatAssistAngle, weaponStats.CloseCombatAssistDistance, aimerDirection, false);
					closeCombat = true;
				}

				if (result != 0)
				{
					continue;
				}

				_potentialTargets.Add(new Target
				{
					Entity = targetEntity,
					CloseCombat = closeCombat,
				});
			}
		}

		private void SelectTarget(GameState gs, Entity aimerEntity, Target selectedTarget)
		{
			CurrentTarget currentTarget = aimerEntity.AddCurrentTarget();

			bool hasNoCurrentTarget = currentTarget.Target == null;

			if (hasNoCurrentTarget)
			{
				currentTarget.Target = selectedTarget.Entity;
				currentTarget.CloseCombat = selectedTarget.CloseCombat;
			}
			else
			{
				bool currentTargetIsValidCandidate = false;
				for (var i = 0; i < _potentialTargets.Count; i++)
				{
					if (currentTarget.Target.Id == _potentialTargets[i].Entity.Id)
					{
						currentTargetIsValidCandidate = true;
						break;
					}
				}

				// A target that has left the candidate list is replaced at once, without touching
				// the cooldown.
				if (!currentTargetIsValidCandidate)
				{
					currentTarget.Target = selectedTarget.Entity;
				}
				else if (currentTarget.Target.Id != selectedTarget.Entity.Id)
				{
					// Once the cooldown has passed, a new one starts and the current target is
					// kept; the switch happens on the tick where FinishTime equals gs.Time, and
					// while FinishTime is later the target stays.
					if (currentTarget.FinishTime < gs.Time)
					{
						ResetCooldown(gs, currentTarget, selectedTarget.Entity);
					}
					else if (currentTarget.FinishTime == gs.Time)
					{
						currentTarget.Target = selectedTarget.Entity;
					}
				}

				// CloseCombat follows the best candidate even when the kept target is a different
				// one.
				currentTarget.CloseCombat = selectedTarget.CloseCombat;
			}
		}

		/// <summary>
		/// The candidate with the highest dot product between the facing direction and its
		/// normalized bearing wins, which is the smallest angle; e.g. 0.99 beats 0.9, and ties keep
		/// the earlier candidate. Requires a non-empty list.
		/// </summary>
		private Target SelectedMainPotentialTarget(Transform aimerTransform, Vector2 aimerDirection)
		{
			Target mainTarget = _potentialTargets[0];
			float maxDot = Vector2.Dot(aimerDirection, (mainTarget.Entity.Transform.Position - aimerTransform.Position).normalized);

			for (var index = 1; index < _potentialTargets.Count; index++)
			{
				Target potentialTarget = _potentialTargets[index];
				Vector2 targetDirection = (potentialTarget.Entity.Transform.Position - aimerTransform.Position).normalized;
				float curDot = Vector2.Dot(aimerDirection, targetDirection);

				if (maxDot < curDot)
				{
					maxDot = curDot;
					mainTarget = potentialTarget;
				}
			}

			return mainTarget;
		}

		private static void ResetCooldown(GameState gs, CurrentTarget currentTarget, Entity targetCandidate)
		{
			CharacterConfig config = gs.RuleBook.CharacterConfig[1u];

			int cooldownDelay;
			if (config.AimAssistDelayWorksOnBarrelsOnly)
			{
				bool isBarrelCandidate = targetCandidate.ExplosiveBarrel != null;
				// Example: AimAssistEnableTimeSeconds 0.5 gives 15 ticks; with the barrel-only
				// option, non-barrel candidates wait just 1 tick.
				cooldownDelay = isBarrelCandidate ? (int)(config.AimAssistEnableTimeSeconds * 30f) : 1;
			}
			else
			{
				cooldownDelay = (int)(config.AimAssistEnableTimeSeconds * 30f);
			}

			currentTarget.FinishTime = gs.Time + cooldownDelay;
		}

		private struct Target
		{
			public Entity Entity;
			public bool CloseCombat;
		}
	}
}
