/*
 * Builds this table set's state from two snapshots for interpolation. Entity ids and every
 * component table come from ts1 alone; only Transform angles and positions are blended with ts2
 * using the caller's weights. The method first rebuilds entity storage for ts1's entity count and
 * copies the ids. Then, table by table, it copies ts1's id layout with CopyIds and walks this
 * table's enumerator in step with ts1's component values, assigning fields one at a time.
 * References to other entities are looked up again through this set's indexer by id rather than
 * taken from ts1. Because of that, the entity step has to run before any table.
 */
namespace Aftermath.Common.RuleBook {
	public sealed partial class TableSet {
		/// <summary>
		/// Clones total state of TableSet instance (used for Interpolation)
		/// </summary>
		/// <param name="ts1">Current tableset received from server</param>
		/// <param name="w1">Weight of the values from ts1</param>
		/// <param name="ts2">Corresponding current tableset received from server</param>
		/// <param name="w2">Weight of the values from ts2</param>
		public void Interpolate(TableSet ts1, float w1, TableSet ts2, float w2) {
			// Runs before anything else. The id loop and BlockCopy below write ts1._entityCount
			// entries into this set's arrays, and every later this[...] lookup resolves against
			// the ids placed here. With a count of zero both loops do nothing.
			this.DiscardAndResizeEntities(ts1._entityCount);
			// Each entity record takes the id found at the same index in ts1, so this set's entity
			// order matches ts1's index for index.
			for (var i = 0; i < ts1._entityCount; i++) {
				this._entityData[i].Id = ts1._entityIds[i];
			}

			// Buffer.BlockCopy counts bytes, not elements, which is why the count is multiplied by
			// sizeof(uint). For example, 10 entities copy 40 bytes. After this call and the loop
			// above, both the id array and the entity records hold ts1's ids in ts1's order.
			System.Buffer.BlockCopy(ts1._entityIds, 0, this._entityIds, 0, ts1._entityCount * sizeof(uint));
			// Every table from here on uses the same pattern. CopyIds gives this table ts1's ids.
			// Then this table's enumerator is advanced once for each ts1 component value. The
			// pairing relies on both sequences having the same length and the same order, because
			// the result of MoveNext is never checked.
			this.AmmoPowerUpStats.CopyIds(ts1.AmmoPowerUpStats);
			using (var enum1 = this.AmmoPowerUpStats.GetEnumerator()) {
				foreach (var value in ts1.AmmoPowerUpStats.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					// Only ts1 supplies these values. Outside the Transform table, neither ts2 nor
					// the two weights are read anywhere in the method.
					value1.AmmoCountPercent = value.AmmoCountPercent;
					value1.AmmoPowerUpType = value.AmmoPowerUpType;
					value1.Center = value.Center;
					value1.ColliderRadius = value.ColliderRadius;
					value1.RespawnTime = value.RespawnTime;
					value1.StartSpawnTime = value.StartSpawnTime;
				}
			}

			// Beacon Center comes straight from ts1 and is not blended, even though Transform
			// positions further down are.
			this.BeaconStats.CopyIds(ts1.BeaconStats);
			using (var enum1 = this.BeaconStats.GetEnumerator()) {
				foreach (var value in ts1.BeaconStats.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.CaptureTime = value.CaptureTime;
					value1.Center = value.Center;
					value1.Name = value.Name;
					value1.Radius = value.Radius;
				}
			}

			// Difficulty values, probabilities and intervals are copied from ts1 as they stand,
			// with no weighting between snapshots.
			this.BotDifficultyConfig.CopyIds(ts1.BotDifficultyConfig);
			using (var enum1 = this.BotDifficultyConfig.GetEnumerator()) {
				foreach (var value in ts1.BotDifficultyConfig.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.DifficultyValue = value.DifficultyValue;
					value1.DoNothingIntervalSeconds = value.DoNothingIntervalSeconds;
					value1.DoNothingProbability = value.DoNothingProbability;
					value1.DropSameTargetPeriodSeconds = value.DropSameTargetPeriodSeconds;
					value1.DropShootingProbability = value.DropShootingProbability;
					value1.GrenadeThrowingDelay = value.GrenadeThrowingDelay;
					value1.Precision = value.Precision;
					value1.ReactionChance = value.ReactionChance;
					value1.SwitchToBarrelShootingProbability = value.SwitchToBarrelShootingProbability;
				}
			}

			// Every weight, flag and interval of the common bot settings is taken from ts1 alone.
			// The same pairing of enumerator and component values applies as in the tables above.
			this.BotsCommonConfig.CopyIds(ts1.BotsCommonConfig);
			using (var enum1 = this.BotsCommonConfig.GetEnumerator()) {
				foreach (var value in ts1.BotsCommonConfig.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.BarrierAllyWeight = value.BarrierAllyWeight;
					value1.BarrierInSightWeight = value.BarrierInSightWeight;
					value1.BarrierSelfAndAllyWeight = value.BarrierSelfAndAllyWeight;
					value1.BarrierSelfAndTwoAlliesWeight = value.BarrierSelfAndTwoAlliesWeight;
					value1.BarrierSelfWeight = value.BarrierSelfWeight;
					value1.BarrierTwoAlliesWeight = value.BarrierTwoAlliesWeight;
					value1.Enabled = value.Enabled;
					value1.ExplosiveOneTargetWeight = value.ExplosiveOneTargetWeight;
					value1.ExplosiveThreeTargetWeight = value.ExplosiveThreeTargetWeight;
					value1.ExplosiveTwoTargetWeight = value.ExplosiveTwoTargetWeight;
					value1.HealingOneAllyWeight = value.HealingOneAllyWeight;
					value1.HealingSelfAndOneAllyWeight = value.HealingSelfAndOneAllyWeight;
					value1.HealingSelfAndTwoAlliesWeight = value.HealingSelfAndTwoAlliesWeight;
					value1.HealingSelfWeight = value.HealingSelfWeight;
					value1.HealingTwoAlliesWeight = value.HealingTwoAlliesWeight;
					value1.NavigationGridSize = value.NavigationGridSize;
					value1.SecondsToReplaceInactivePlayer = value.SecondsToReplaceInactivePlayer;
					value1.UpdatePathIntervalSeconds = value.UpdatePathIntervalSeconds;
				}
			}

			// Collider sizes, timings and bonuses are copied unchanged from ts1.
			this.CharacterConfig.CopyIds(ts1.CharacterConfig);
			using (var enum1 = this.CharacterConfig.GetEnumerator()) {
				foreach (var value in ts1.CharacterConfig.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.AimAssistDelayWorksOnBarrelsOnly = value.AimAssistDelayWorksOnBarrelsOnly;
					value1.AimAssistEnableTimeSeconds = value.AimAssistEnableTimeSeconds;
					value1.ColliderHeight = value.ColliderHeight;
					value1.ColliderRadius = value.ColliderRadius;
					value1.CooperativeHealBonus = value.CooperativeHealBonus;
					value1.MovementEffectMinDelta = value.MovementEffectMinDelta;
					value1.SpawnInvincibilitySeconds = value.SpawnInvincibilitySeconds;
				}
			}

			// Each modifier value is copied together with its matching Op field, so a value and
			// its Op always come from the same ts1 component.
			this.CharacterModifier.CopyIds(ts1.CharacterModifier);
			using (var enum1 = this.CharacterModifier.GetEnumerator()) {
				foreach (var value in ts1.CharacterModifier.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.ExitFromInvisibilityTime = value.ExitFromInvisibilityTime;
					value1.ExitFromInvisibilityTimeOp = value.ExitFromInvisibilityTimeOp;
					value1.GrenadeBarrierDamageReduction = value.GrenadeBarrierDamageReduction;
					value1.GrenadeBarrierDamageReductionOp = value.GrenadeBarrierDamageReductionOp;
					value1.GrenadeBarrierLifetime = value.GrenadeBarrierLifetime;
					value1.GrenadeBarrierLifetimeOp = value.GrenadeBarrierLifetimeOp;
					value1.GrenadeBarrierMode = value.GrenadeBarrierMode;
					value1.GrenadeBarrierModeOp = value.GrenadeBarrierModeOp;
					value1.GrenadeContactExplosingMode = value.GrenadeContactExplosingMode;
					value1.GrenadeContactExplosingModeOp = value.GrenadeContactExplosingModeOp;
					value1.GrenadeCooldownTime = value.GrenadeCooldownTime;
					value1.GrenadeCooldownTimeOp = value.GrenadeCooldownTimeOp;
					value1.GrenadeExplosingDamageMode = value.GrenadeExplosingDamageMode;
					value1.GrenadeExplosingDamageModeOp = value.GrenadeExplosingDamageModeOp;
					value1.GrenadeExplosingMaxDamage = value.GrenadeExplosingMaxDamage;
					value1.GrenadeExplosingMaxDamageOp = value.GrenadeExplosingMaxDamageOp;
					value1.GrenadeExplosingMinDamage = value.GrenadeExplosingMinDamage;
					value1.GrenadeExplosingMinDamageOp = value.GrenadeExplosingMinDamageOp;
					value1.GrenadeExplosingRadius = value.GrenadeExplosingRadius;
					value1.GrenadeExplosingRadiusOp = value.GrenadeExplosingRadiusOp;
					value1.GrenadeExplosingTime = value.GrenadeExplosingTime;
					value1.GrenadeExplosingTimeOp = value.GrenadeExplosingTimeOp;
					value1.GrenadeHealLifetime = value.GrenadeHealLifetime;
					value1.GrenadeHealLifetimeOp = value.GrenadeHealLifetimeOp;
					value1.GrenadeHealMode = value.GrenadeHealMode;
					value1.GrenadeHealModeOp = value.GrenadeHealModeOp;
					value1.GrenadeHealStrength = value.GrenadeHealStrength;
					value1.GrenadeHealStrengthOp = value.GrenadeHealStrengthOp;
					value1.GrenadeThrowingTime = value.GrenadeThrowingTime;
					value1.GrenadeThrowingTimeOp = value.GrenadeThrowingTimeOp;
					value1.HealRadius = value.HealRadius;
					value1.HealRadiusOp = value.HealRadiusOp;
					value1.HealSpeed = value.HealSpeed;
					value1.HealSpeedOp = value.HealSpeedOp;
					value1.InvisibilityCooldownTime = value.InvisibilityCooldownTime;
					value1.InvisibilityCooldownTimeOp = value.InvisibilityCooldownTimeOp;
					value1.Invisible = value.Invisible;
					value1.InvisibleOp = value.InvisibleOp;
					value1.MaxHealth = value.MaxHealth;
					value1.MaxHealthOp = value.MaxHealthOp;
					value1.MaxShield = value.MaxShield;
					value1.MaxShieldOp = value.MaxShieldOp;
					value1.RegenerationDelay = value.RegenerationDelay;
					value1.RegenerationDelayOp = value.RegenerationDelayOp;
					value1.RegenerationSpeed = value.RegenerationSpeed;
					value1.RegenerationSpeedOp = value.RegenerationSpeedOp;
					value1.ReviveTimeSeconds = value.ReviveTimeSeconds;
					value1.ReviveTimeSecondsOp = value.ReviveTimeSecondsOp;
					value1.RunSpeed = value.RunSpeed;
					value1.RunSpeedOp = value.RunSpeedOp;
					value1.ShieldGainAssist = value.ShieldGainAssist;
					value1.ShieldGainAssistOp = value.ShieldGainAssistOp;
					value1.ShieldGainKill = value.ShieldGainKill;
					value1.ShieldGainKillOp = value.ShieldGainKillOp;
					// Stage has no Op partner and is copied on its own.
					value1.Stage = value.Stage;
					value1.SwitchFromGrenadeTime = value.SwitchFromGrenadeTime;
					value1.SwitchFromGrenadeTimeOp = value.SwitchFromGrenadeTimeOp;
					value1.SwitchToGrenadeTime = value.SwitchToGrenadeTime;
					value1.SwitchToGrenadeTimeOp = value.SwitchToGrenadeTimeOp;
					value1.TurnSpeed = value.TurnSpeed;
					value1.TurnSpeedOp = value.TurnSpeedOp;
					value1.WalkSpeed = value.WalkSpeed;
					value1.WalkSpeedOp = value.WalkSpeedOp;
				}
			}

			// Class has just two fields, both copied from ts1.
			this.Class.CopyIds(ts1.Class);
			using (var enum1 = this.Class.GetEnumerator()) {
				foreach (var value in ts1.Class.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.Level = value.Level;
					value1.Name = value.Name;
				}
			}

			// Apart from Team, every client field is a plain assignment from ts1. Team is resolved
			// by id in the block that follows.
			this.Client.CopyIds(ts1.Client);
			using (var enum1 = this.Client.GetEnumerator()) {
				foreach (var value in ts1.Client.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.AccountName = value.AccountName;
					value1.BotDifficulty = value.BotDifficulty;
					value1.CharacterId = value.CharacterId;
					value1.ClassName = value.ClassName;
					value1.EloRating = value.EloRating;
					value1.IsBot = value.IsBot;
					value1.Level = value.Level;
					value1.Name = value.Name;
					value1.RankPoints = value.RankPoints;
					// A null team stays null. Otherwise the team is looked up through this set's
					// indexer by its id, so the reference is resolved against this set rather than
					// kept from ts1. This lookup happens before Team.CopyIds runs further down, so
					// it depends only on the entity ids placed at the start of the method.
					if (value.Team == null) {
						value1.Team = null;
					} else {
						value1.Team = this[value.Team.Id];
					}
				}
			}

			// Debug figures such as weapon DPS and effective health are copied from ts1 without
			// change.
			this.DebugCharacterInfo.CopyIds(ts1.DebugCharacterInfo);
			using (var enum1 = this.DebugCharacterInfo.GetEnumerator()) {
				foreach (var value in ts1.DebugCharacterInfo.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.CharacterId = value.CharacterId;
					value1.DefaultWeaponDps = value.DefaultWeaponDps;
					value1.EffectiveHealth = value.EffectiveHealth;
					value1.PrimaryWeaponDps = value.PrimaryWeaponDps;
					value1.SecondaryWeaponDps = value.SecondaryWeaponDps;
				}
			}

			// MovementEffectMinDelta also appears on CharacterConfig above. The two are separate
			// fields, and each is copied from its own ts1 table.
			this.EffectsConfig.CopyIds(ts1.EffectsConfig);
			using (var enum1 = this.EffectsConfig.GetEnumerator()) {
				foreach (var value in ts1.EffectsConfig.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.MovementEffectMinDelta = value.MovementEffectMinDelta;
				}
			}

			// Barrel position, collider, damage range and respawn time all come from ts1. Barrels
			// are not interpolated.
			this.ExplosiveBarrelStats.CopyIds(ts1.ExplosiveBarrelStats);
			using (var enum1 = this.ExplosiveBarrelStats.GetEnumerator()) {
				foreach (var value in ts1.ExplosiveBarrelStats.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.Center = value.Center;
					value1.ColliderHeight = value.ColliderHeight;
					value1.ColliderRadius = value.ColliderRadius;
					value1.DamageRadius = value.DamageRadius;
					value1.Health = value.Health;
					value1.MaxDamage = value.MaxDamage;
					value1.MinDamage = value.MinDamage;
					value1.RadiusPreview = value.RadiusPreview;
					value1.RespawnTime = value.RespawnTime;
				}
			}

			// The single lifetime setting is copied from ts1.
			this.FloatingMessagesConfig.CopyIds(ts1.FloatingMessagesConfig);
			using (var enum1 = this.FloatingMessagesConfig.GetEnumerator()) {
				foreach (var value in ts1.FloatingMessagesConfig.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.LifeTimeInSeconds = value.LifeTimeInSeconds;
				}
			}

			// All throw, bounce and gravity settings are copied field by field from ts1.
			this.GrenadeConfig.CopyIds(ts1.GrenadeConfig);
			using (var enum1 = this.GrenadeConfig.GetEnumerator()) {
				foreach (var value in ts1.GrenadeConfig.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.FloorDampening = value.FloorDampening;
					value1.FloorRestitution = value.FloorRestitution;
					value1.Gravity = value.Gravity;
					value1.GrenadeCancelTreshold = value.GrenadeCancelTreshold;
					value1.MaxThrowAngle = value.MaxThrowAngle;
					value1.MaxThrowDistance = value.MaxThrowDistance;
					value1.MinThrowAngle = value.MinThrowAngle;
					value1.MinThrowDistance = value.MinThrowDistance;
					value1.R = value.R;
					value1.StartingHeight = value.StartingHeight;
					value1.StartingLocalX = value.StartingLocalX;
					value1.StartingLocalY = value.StartingLocalY;
					value1.TallWallHeight = value.TallWallHeight;
					value1.WallRestitution = value.WallRestitution;
				}
			}

			// Invisibility spot center and radius come from ts1 only.
			this.InvisibilitySpotStats.CopyIds(ts1.InvisibilitySpotStats);
			using (var enum1 = this.InvisibilitySpotStats.GetEnumerator()) {
				foreach (var value in ts1.InvisibilitySpotStats.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.Center = value.Center;
					value1.CollideRadius = value.CollideRadius;
				}
			}

			// Item instances hold two entity references, ItemType and Owner. Both are resolved
			// again in this set.
			this.ItemInstance.CopyIds(ts1.ItemInstance);
			using (var enum1 = this.ItemInstance.GetEnumerator()) {
				foreach (var value in ts1.ItemInstance.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.Icon = value.Icon;
					// A null reference stays null on either field. A non-null one is looked up in
					// this set by the id of ts1's referenced entity.
					if (value.ItemType == null) {
						value1.ItemType = null;
					} else {
						value1.ItemType = this[value.ItemType.Id];
					}
					value1.Level = value.Level;
					if (value.Owner == null) {
						value1.Owner = null;
					} else {
						value1.Owner = this[value.Owner.Id];
					}
					// Perks is assigned as it stands, without any lookup by id.
					value1.Perks = value.Perks;
					value1.Power = value.Power;
					value1.Rarity = value.Rarity;
				}
			}

			// The ItemType table is filled after ItemInstance already refers to item types by id.
			// This ordering works because those lookups go through this set's indexer, not through
			// the ItemType table.
			this.ItemType.CopyIds(ts1.ItemType);
			using (var enum1 = this.ItemType.GetEnumerator()) {
				foreach (var value in ts1.ItemType.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.Name = value.Name;
					value1.SlotName = value.SlotName;
				}
			}

			// Item views point at item instances, and that link is resolved by id in this set just
			// like the references above.
			this.ItemViewComponent.CopyIds(ts1.ItemViewComponent);
			using (var enum1 = this.ItemViewComponent.GetEnumerator()) {
				foreach (var value in ts1.ItemViewComponent.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					// Null stays null. Otherwise the instance is found in this set through the id
					// of ts1's instance.
					if (value.ItemInstance == null) {
						value1.ItemInstance = null;
					} else {
						value1.ItemInstance = this[value.ItemInstance.Id];
					}
					value1.Model = value.Model;
					value1.Name = value.Name;
				}
			}

			// Map name, clamp positions and grid size are copied from ts1.
			this.MapConfig.CopyIds(ts1.MapConfig);
			using (var enum1 = this.MapConfig.GetEnumerator()) {
				foreach (var value in ts1.MapConfig.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.MapName = value.MapName;
					value1.MapNavigationClampPositionX = value.MapNavigationClampPositionX;
					value1.MapNavigationClampPositionY = value.MapNavigationClampPositionY;
					value1.NavigationGridSize = value.NavigationGridSize;
				}
			}

			// Countdown, duration and game id are copied from ts1.
			this.MatchConfig.CopyIds(ts1.MatchConfig);
			using (var enum1 = this.MatchConfig.GetEnumerator()) {
				foreach (var value in ts1.MatchConfig.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.CountdownSeconds = value.CountdownSeconds;
					value1.DurationSeconds = value.DurationSeconds;
					value1.GameId = value.GameId;
				}
			}

			// The single option flag comes from ts1.
			this.MetaMatchOptions.CopyIds(ts1.MetaMatchOptions);
			using (var enum1 = this.MetaMatchOptions.GetEnumerator()) {
				foreach (var value in ts1.MetaMatchOptions.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.GrenadesEnabled = value.GrenadesEnabled;
				}
			}

			// Axis1, Axis2 and Vertices are assigned directly from ts1's component, with no
			// transformation.
			this.PrecomputedColliderData.CopyIds(ts1.PrecomputedColliderData);
			using (var enum1 = this.PrecomputedColliderData.GetEnumerator()) {
				foreach (var value in ts1.PrecomputedColliderData.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.Axis1 = value.Axis1;
					value1.Axis2 = value.Axis2;
					value1.Vertices = value.Vertices;
				}
			}

			// Spawn zones carry a team reference, resolved in the same way as the client's team.
			this.SpawnZone.CopyIds(ts1.SpawnZone);
			using (var enum1 = this.SpawnZone.GetEnumerator()) {
				foreach (var value in ts1.SpawnZone.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.Centre = value.Centre;
					value1.Size = value.Size;
					// A null team is kept as null. A non-null team is looked up in this set by its
					// id.
					if (value.Team == null) {
						value1.Team = null;
					} else {
						value1.Team = this[value.Team.Id];
					}
				}
			}

			// Box collider height, raycast radius and size are copied from ts1.
			this.StaticBoxCollider.CopyIds(ts1.StaticBoxCollider);
			using (var enum1 = this.StaticBoxCollider.GetEnumerator()) {
				foreach (var value in ts1.StaticBoxCollider.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.Height = value.Height;
					value1.RaycastRadius = value.RaycastRadius;
					value1.Size = value.Size;
				}
			}

			// Circle collider height and radius are copied from ts1.
			this.StaticCircleCollider.CopyIds(ts1.StaticCircleCollider);
			using (var enum1 = this.StaticCircleCollider.GetEnumerator()) {
				foreach (var value in ts1.StaticCircleCollider.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.Height = value.Height;
					value1.Radius = value.Radius;
				}
			}

			// Team only receives ts1's ids through CopyIds. No per-field copy follows for this
			// table.
			this.Team.CopyIds(ts1.Team);
			// Transform is the one table that uses ts2. Components are still walked in ts1's
			// order, and each pair's key is used to fetch the matching transform from ts2.
			this.Transform.CopyIds(ts1.Transform);
			using (var enum1 = this.Transform.GetEnumerator()) {
				foreach (var value in ts1.Transform.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					var key = pair.Key;
					// A null result means ts2 has no transform for this key. In that case both
					// angle and position are taken from ts1 unchanged, whatever the weights are.
					var value2 = ts2.Transform[key];
					// Weights are applied as given and are not normalized. With w1 = 0.25, w2 =
					// 0.75 and angles 10 and 30, the result is 2.5 + 22.5 = 25. With w1 = 1 and w2
					// = 0, the ts1 angle comes through exactly.
					// The ts2 angle is first moved by whole turns to lie within half a turn of the
					// ts1 angle, so the blend follows the shorter way round.
					if (value2 != null) {
						// A full turn is 2π radians, so angles are treated as radians here.
						var fullTurn = 2f * (float)System.Math.PI;
						var angleDelta = value2.Angle - value.Angle;
						// Subtracting whole turns brings the difference to within half a turn.
						// Example: ts1 at 0.1 and ts2 at 6.2 give a difference of 6.1. That is 6.1
						// / 6.283 ≈ 0.97 turns, which rounds to 1, so the difference becomes 6.1 −
						// 6.283 ≈ −0.18.
						angleDelta -= fullTurn * (float)System.Math.Round(angleDelta / fullTurn);
						// This expands to (w1 + w2) × ts1 angle + w2 × difference, which equals
						// ts1 angle + w2 × difference when the weights sum to 1. With w2 = 0.5 the
						// example above gives 0.1 + 0.5 × (−0.18) ≈ 0.01, moving the short way
						// across zero. The result is not wrapped into any range, so it can fall
						// below zero or above a full turn.
						value1.Angle = w1 * value.Angle + w2 * (value.Angle + angleDelta);
					} else {
						value1.Angle = value.Angle;
					}
					// Position is blended per axis with no wrapping and no normalizing of the
					// weights. For example, w1 = 0.25 and w2 = 0.75 with x values 4 and 8 give 1 +
					// 6 = 7. A new Volatile.Vector2 is built from the two blended components.
					value1.Position = (value2 != null)
						? new global::Volatile.Vector2(w1 * value.Position.x + w2 * value2.Position.x,
							w1 * value.Position.y + w2 * value2.Position.y)
						: value.Position;
				}
			}

			// Weapon modifiers follow the same value-and-Op pairing as the character modifiers,
			// all taken from ts1.
			this.WeaponModifier.CopyIds(ts1.WeaponModifier);
			using (var enum1 = this.WeaponModifier.GetEnumerator()) {
				foreach (var value in ts1.WeaponModifier.ComponentValues) {
					enum1.MoveNext();
					var pair = enum1.Current;
					var value1 = pair.Value;
					value1.AimingAssistConeAngle = value.AimingAssistConeAngle;
					value1.AimingAssistConeAngleOp = value.AimingAssistConeAngleOp;
					value1.Aoe = value.Aoe;
					value1.AoeOp = value.AoeOp;
					value1.BurningEffectDuration = value.BurningEffectDuration;
					value1.BurningEffectDurationOp = value.BurningEffectDurationOp;
					value1.BurningEffectEnabled = value.BurningEffectEnabled;
					value1.BurningEffectEnabledOp = value.BurningEffectEnabledOp;
					value1.BurningEffectTick = value.BurningEffectTick;
					value1.BurningEffectTickOp = value.BurningEffectTickOp;
					value1.BurningEffectValue = value.BurningEffectValue;
					value1.BurningEffectValueOp = value.BurningEffectValueOp;
					value1.BurstDelay = value.BurstDelay;
					value1.BurstDelayOp = value.BurstDelayOp;
					value1.BurstSize = value.BurstSize;
					value1.BurstSizeOp = value.BurstSizeOp;
					value1.ChargeDecreasingTime = value.ChargeDecreasingTime;
					value1.ChargeDecreasingTimeOp = value.ChargeDecreasingTimeOp;
					value1.ChargeEnabled = value.ChargeEnabled;
					value1.ChargeEnabledOp = value.ChargeEnabledOp;
					value1.ChargeIncreasingTime = value.ChargeIncreasingTime;
					value1.ChargeIncreasingTimeOp = value.ChargeIncreasingTimeOp;
					value1.ChargeMaxDmgModifier = value.ChargeMaxDmgModifier;
					value1.ChargeMaxDmgModifierOp = value.ChargeMaxDmgModifierOp;
					value1.ChargeMinDmgModifier = value.ChargeMinDmgModifier;
					value1.ChargeMinDmgModifierOp = value.ChargeMinDmgModifierOp;
					value1.ChargeSustainTime = value.ChargeSustainTime;
					value1.ChargeSustainTimeOp = value.ChargeSustainTimeOp;
					value1.ClipSize = value.ClipSize;
					value1.ClipSizeOp = value.ClipSizeOp;
					value1.CloseCombatAssistAngle = value.CloseCombatAssistAngle;
					value1.CloseCombatAssistAngleOp = value.CloseCombatAssistAngleOp;
					value1.CloseCombatAssistDistance = value.CloseCombatAssistDistance;
					value1.CloseCombatAssistDistanceOp = value.CloseCombatAssistDistanceOp;
					value1.Distance0 = value.Distance0;
					value1.Distance0DmgModifier = value.Distance0DmgModifier;
					value1.Distance0DmgModifierOp = value.Distance0DmgModifierOp;
					value1.Distance0Op = value.Distance0Op;
					value1.Distance1 = value.Distance1;
					value1.Distance1DmgModifier = value.Distance1DmgModifier;
					value1.Distance1DmgModifierOp = value.Distance1DmgModifierOp;
					value1.Distance1Op = value.Distance1Op;
					value1.Distance2 = value.Distance2;
					value1.Distance2DmgModifier = value.Distance2DmgModifier;
					value1.Distance2DmgModifierOp = value.Distance2DmgModifierOp;
					value1.Distance2Op = value.Distance2Op;
					value1.DistanceInfluenceEnabled = value.DistanceInfluenceEnabled;
					value1.DistanceInfluenceEnabledOp = value.DistanceInfluenceEnabledOp;
					value1.HideWeaponDuration = value.HideWeaponDuration;
					value1.HideWeaponDurationOp = value.HideWeaponDurationOp;
					value1.InitialAmmoReserve = value.InitialAmmoReserve;
					value1.InitialAmmoReserveOp = value.InitialAmmoReserveOp;
					value1.MaxAmmoReserve = value.MaxAmmoReserve;
					value1.MaxAmmoReserveOp = value.MaxAmmoReserveOp;
					value1.Penetrating = value.Penetrating;
					value1.PenetratingOp = value.PenetratingOp;
					value1.PowershotChargingTime = value.PowershotChargingTime;
					value1.PowershotChargingTimeOp = value.PowershotChargingTimeOp;
					value1.PowershotEnabled = value.PowershotEnabled;
					value1.PowershotEnabledOp = value.PowershotEnabledOp;
					value1.PowershotMaxDmgModifier = value.PowershotMaxDmgModifier;
					value1.PowershotMaxDmgModifierOp = value.PowershotMaxDmgModifierOp;
					value1.PowershotMinDmgModifier = value.PowershotMinDmgModifier;
					value1.PowershotMinDmgModifierOp = value.PowershotMinDmgModifierOp;
					value1.PrecisionBonusConeAngle = value.PrecisionBonusConeAngle;
					value1.PrecisionBonusConeAngleOp = value.PrecisionBonusConeAngleOp;
					value1.PrecisionBonusDmgModifier = value.PrecisionBonusDmgModifier;
					value1.PrecisionBonusDmgModifierOp = value.PrecisionBonusDmgModifierOp;
					value1.PrecisionBonusEnabled = value.PrecisionBonusEnabled;
					value1.PrecisionBonusEnabledOp = value.PrecisionBonusEnabledOp;
					value1.ReloadTime = value.ReloadTime;
					value1.ReloadTimeOp = value.ReloadTimeOp;
					value1.ShootingConeAngle = value.ShootingConeAngle;
					value1.ShootingConeAngleOp = value.ShootingConeAngleOp;
					value1.ShootOnRelease = value.ShootOnRelease;
					value1.ShootOnReleaseOp = value.ShootOnReleaseOp;
					value1.ShotDamage = value.ShotDamage;
					value1.ShotDamageOp = value.ShotDamageOp;
					value1.ShotDelay = value.ShotDelay;
					value1.ShotDelayOp = value.ShotDelayOp;
					value1.ShotDistance = value.ShotDistance;
					value1.ShotDistanceOp = value.ShotDistanceOp;
					value1.ShowWeaponDuration = value.ShowWeaponDuration;
					value1.ShowWeaponDurationOp = value.ShowWeaponDurationOp;
					value1.SlowEffectDuration = value.SlowEffectDuration;
					value1.SlowEffectDurationOp = value.SlowEffectDurationOp;
					value1.SlowEffectEnabled = value.SlowEffectEnabled;
					value1.SlowEffectEnabledOp = value.SlowEffectEnabledOp;
					value1.SlowEffectValue = value.SlowEffectValue;
					value1.SlowEffectValueOp = value.SlowEffectValueOp;
					// As in CharacterModifier, Stage has no Op partner and is the last field
					// copied.
					value1.Stage = value.Stage;
				}
			}
		}
	}
}
