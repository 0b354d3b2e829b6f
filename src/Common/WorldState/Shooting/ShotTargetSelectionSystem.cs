/*
 * Resolves what each shot fired this tick hits. Targets are checked against the game state
 * recorded at the shooter's own world time, taken from history, and one ShotTarget entity is
 * created per hit for the damage pass. AoE shots and shots without a preset target search all
 * entities with Health in a cone, falling back to a close-combat cone over avatars only; a preset
 * single target is validated in line instead. Ids found in the old state are mapped back to
 * entities in the current state before marking.
 */
using System.Collections.Generic;
using Aftermath.Common.ECS;using Volatile;
using Aftermath.Common.Extensions;
using Aftermath.Common.Match;
using Aftermath.Common.Physics;

namespace Aftermath.Common.WorldState.Shooting
{
	public sealed class ShotTargetSelectionSystem : ExecutableSystem
	{
		private readonly GameStateHistory _immutableHistory;
		private readonly TargetValidator _aoeShotValidator;
		private readonly TargetValidator _singleShotValidator;
		/// <summary>
		/// Shared result buffer; every GetTargets call here clears it and refills it.
		/// </summary>
		private readonly List<Entity> _targets = new List<Entity>(16);

		public ShotTargetSelectionSystem(PhysicsWorld physics, GameStateHistory immutableHistory)
		{
			_immutableHistory = immutableHistory;
			_aoeShotValidator = new TargetValidator(physics, false, true);
			_singleShotValidator = new TargetValidator(physics, true, true);
		}

		public override void Execute(GameState gs)
		{
			foreach (var shotPair in gs.WorldState.Shot)
			{
				Shot shot = shotPair.Value;

				if (shot.ShotTime != gs.Time)
				{
					continue;
				}

				int shootDeltaTime = (int)(gs.Time - shot.ShotPlayerWorldTime);

				// Shots whose shooter time lags gs.Time by more than 32 ticks get no targets at
				// all.
				if (shootDeltaTime > 32)
				{
					continue;
				}

				uint weaponId = shotPair.Key;

				WeaponStats weaponStats = gs.WorldState.WeaponStats[weaponId];

				Entity weaponEntity = gs.WorldState[weaponId];
				Entity shooterEntity = gs.WorldState[shot.ShooterId];
				Transform shooterTransform = shooterEntity.Transform;

				bool isAoe = weaponStats.Aoe;

				Vector2 shooterPosition = shooterTransform.Position;
				Vector2 shootDirection = shooterTransform.Angle.GetDirection();
				float shootConeAngle = weaponStats.ShootingConeAngle;
				float shootDistance = weaponStats.ShotDistance;

				float aimingAssistConeAngle = weaponStats.AimingAssistConeAngle;
				float closeCombatConeAngle = weaponStats.CloseCombatAssistAngle;
				float closeCombatDistance = weaponStats.CloseCombatAssistDistance;
				bool isPenetrating = weaponStats.Penetrating;

				// restore old state at the shooter's time
				GameState oldState = _immutableHistory.Get(shot.ShotPlayerWorldTime);

				if (isAoe || shot.Target == null)
				{
					// AoE searches the shooting cone and hits everything found; single shots
					// search the assist cone and hit only the best-aligned candidate.
					GetTargets(gs, oldState, shooterEntity, shootDirection, shootDeltaTime, isAoe ? shootConeAngle : aimingAssistConeAngle, shootDistance, isPenetrating, false, _targets);

					if (_targets.Count != 0)
					{
						if (isAoe)
							MarkTargets(gs, oldState, _targets, weaponEntity);
						else
						{
							Entity target = SelectTarget(_targets, shooterPosition, shootDirection);
							MarkTarget(gs, oldState, target, weaponEntity);
						}
						continue;
					}

					// When nothing is in the main cone, the search is retried over avatars only,
					// using the close-combat cone and distance.
					GetTargets(gs, oldState, shooterEntity, shootDirection, shootDeltaTime, closeCombatConeAngle, closeCombatDistance, isPenetrating, true, _targets);

					if (_targets.Count == 0)
					{
						continue;
					}

					Entity t = SelectTarget(_targets, shooterPosition, shootDirection);

					if (!isAoe)
					{
						MarkTarget(gs, oldState, t, weaponEntity);
						continue;
					}
					
					Vector2 direction = (t.Transform.Position - shooterPosition).normalized;
					// For AoE, the cone is recast along a direction that RotateTo derives from the
					// close-combat target's bearing and the shot direction, with a limit of half
					// the assist cone plus 1 (a cone of 30 gives 16), and every hit there is
					// marked.
					Vector2 adaptedShootDirection = direction.RotateTo(shootDirection, aimingAssistConeAngle / 2f + 1);
					GetTargets(gs, oldState, shooterEntity, adaptedShootDirection, shootDeltaTime, shootConeAngle, shootDistance, isPenetrating, false, _targets);

					MarkTargets(gs, oldState, _targets, weaponEntity);
				}
				else
				{
					Entity targetEntity = oldState.WorldState[shot.Target.Id];

					// A return of 0 means the preset target failed; it is retried with
					// close-combat limits, and a hit also needs Health in the old state.
					uint targetEntityId = _singleShotValidator.ValidateTargetAvailabilityInLine(oldState, targetEntity, shooterEntity, shootDeltaTime, aimingAssistConeAngle, shootDistance, shootDirection);

					if (targetEntityId == 0)
					{
						targetEntityId = _singleShotValidator.ValidateTargetAvailabilityInLine(oldState, targetEntity, shooterEntity, shootDeltaTime, closeCombatConeAngle, closeCombatDistance, shootDirection);
					}

					if (targetEntityId != 0 && oldState.WorldState.Health[targetEntityId] != null)
					{
						Entity target = gs.WorldState[targetEntityId];
						MarkTarget(gs, oldState, target, weaponEntity);
					}
				}
			}
		}

		private void GetTargets(GameState gs, GameState oldState, Entity shooter, Vector2 shootDirection, int shootDeltaTime, float coneAngle, float coneDistance, bool penetrating, bool avatarsOnly, 
								List<Entity> targets)
		{
			// Clears the _targets field rather than the targets parameter; each call here passes
			// _targets, so both are the same list.
			_targets.Clear();
			foreach (uint targetId in oldState.WorldState.Health.ComponentIds)
			{
				Entity targetEntity = oldState.WorldState[targetId];

				if (avatarsOnly && targetEntity.Avatar == null)
				{
					continue;
				}

				int result = _aoeShotValidator.ValidateTargetAvailability(oldState, targetEntity, shooter, shootDeltaTime, coneAngle, coneDistance, shootDirection, penetrating);
				if (result != 0)
				{
					continue;
				}

				Entity target = gs.WorldState[targetId];
				targets.Add(target);
			}
		}

		/// <summary>
		/// Picks the target with the largest dot product between its normalized bearing and the
		/// shot direction, which is the smallest angle; the variable named distance holds that dot
		/// value.
		/// </summary>
		private static Entity SelectTarget(List<Entity> targets, Vector2 shooterPosition, Vector2 shootDirection)
		{
			Entity target = targets[0];
			float distance = ComputeAngle(shooterPosition, target.Transform.Position, shootDirection);
			for (var i = 1; i < targets.Count; i++)
			{
				Entity t = targets[i];
				float d = ComputeAngle(shooterPosition, t.Transform.Position, shootDirection);

				if (distance < d)
				{
					target = t;
					distance = d;
				}
			}

			return target;
		}

		private static float ComputeAngle(Vector2 p0, Vector2 p1, Vector2 direction)
		{
			return Vector2.Dot((p1 - p0).normalized, direction);
		}

		private static void MarkTargets(GameState gs, GameState oldState, List<Entity> targetEntities, Entity shotEntity)
		{
			for (var i = 0; i < targetEntities.Count; i++)
			{
				MarkTarget(gs, oldState, targetEntities[i], shotEntity);
			}
		}

		private static void MarkTarget(GameState gs, GameState oldState, Entity targetEntity, Entity shotEntity)
		{
			// The hostility layer is taken from the old state, as of the shooter's time. Each mark
			// is a new entity holding the target, the weapon entity, damage reduction factors of 1
			// and a ShotDamage component, which ShotDamageSystem consumes.
			HostilityLayer hostilityLayer = oldState.WorldState.HostilityGroup[targetEntity.Id].HostilityLayer;
			Entity shotTargetEntity = gs.WorldState.CreateEntity();

			shotTargetEntity.AddShotTarget(targetEntity, shotEntity, hostilityLayer);
			shotTargetEntity.AddWeaponDamageReduction(1.0f, 1.0f);
			shotTargetEntity.AddShotDamage();
		}
	}
}
