/*
 * Copies the contents of another TableSet, ts2, into this one, table by table, so that this set
 * ends up mirroring ts2's entries. Each table-level method first calls that table's CopyIds with
 * ts2's table, then walks this table's and ts2's ComponentValues in lockstep. It hands each pair
 * to a field-level Copy overload whose first argument is the destination and second the source.
 * Field overloads assign plain values directly. Entity references (Team, ItemType, Owner,
 * ItemInstance) are instead resolved by Id through this set's indexer, so a copied reference is
 * whatever this set holds for that Id rather than ts2's object.
 */
namespace Aftermath.Common.RuleBook
{
    public sealed partial class TableSet
    {
        /// <summary>
        /// Every field-level overload in this file has the same shape: c1 is the destination entry
        /// in this TableSet and c2 the source entry from ts2. Each listed field is assigned from c2
        /// to c1, and nothing is read back from c1, so c1's earlier values for these fields are
        /// simply overwritten.
        /// </summary>
        private void CopyAmmoPowerUpStats(AmmoPowerUpStats c1, AmmoPowerUpStats c2)
        {
            c1.AmmoCountPercent = c2.AmmoCountPercent;
            c1.AmmoPowerUpType = c2.AmmoPowerUpType;
            c1.Center = c2.Center;
            c1.ColliderRadius = c2.ColliderRadius;
            c1.RespawnTime = c2.RespawnTime;
            c1.StartSpawnTime = c2.StartSpawnTime;
        }

        /// <summary>
        /// Copies all four beacon values by plain assignment; none of them is an entity reference,
        /// so no Id lookup is involved.
        /// </summary>
        private void CopyBeaconStats(BeaconStats c1, BeaconStats c2)
        {
            c1.CaptureTime = c2.CaptureTime;
            c1.Center = c2.Center;
            c1.Name = c2.Name;
            c1.Radius = c2.Radius;
        }

        /// <summary>
        /// Takes over the difficulty, timing, probability and precision values exactly as ts2 holds
        /// them. No clamping or range checks happen here, so a probability outside any expected
        /// range would arrive unchanged.
        /// </summary>
        private void CopyBotDifficultyConfig(BotDifficultyConfig c1, BotDifficultyConfig c2)
        {
            c1.DifficultyValue = c2.DifficultyValue;
            c1.DoNothingIntervalSeconds = c2.DoNothingIntervalSeconds;
            c1.DoNothingProbability = c2.DoNothingProbability;
            c1.DropSameTargetPeriodSeconds = c2.DropSameTargetPeriodSeconds;
            c1.DropShootingProbability = c2.DropShootingProbability;
            c1.GrenadeThrowingDelay = c2.GrenadeThrowingDelay;
            c1.Precision = c2.Precision;
            c1.ReactionChance = c2.ReactionChance;
            c1.SwitchToBarrelShootingProbability = c2.SwitchToBarrelShootingProbability;
        }

        /// <summary>
        /// Copies every weight, the grid size, both interval settings and the Enabled flag
        /// directly. Changing a weight in ts2 and copying is enough to change it here, with no
        /// recomputation in this method.
        /// </summary>
        private void CopyBotsCommonConfig(BotsCommonConfig c1, BotsCommonConfig c2)
        {
            c1.BarrierAllyWeight = c2.BarrierAllyWeight;
            c1.BarrierInSightWeight = c2.BarrierInSightWeight;
            c1.BarrierSelfAndAllyWeight = c2.BarrierSelfAndAllyWeight;
            c1.BarrierSelfAndTwoAlliesWeight = c2.BarrierSelfAndTwoAlliesWeight;
            c1.BarrierSelfWeight = c2.BarrierSelfWeight;
            c1.BarrierTwoAlliesWeight = c2.BarrierTwoAlliesWeight;
            c1.Enabled = c2.Enabled;
            c1.ExplosiveOneTargetWeight = c2.ExplosiveOneTargetWeight;
            c1.ExplosiveThreeTargetWeight = c2.ExplosiveThreeTargetWeight;
            c1.ExplosiveTwoTargetWeight = c2.ExplosiveTwoTargetWeight;
            c1.HealingOneAllyWeight = c2.HealingOneAllyWeight;
            c1.HealingSelfAndOneAllyWeight = c2.HealingSelfAndOneAllyWeight;
            c1.HealingSelfAndTwoAlliesWeight = c2.HealingSelfAndTwoAlliesWeight;
            c1.HealingSelfWeight = c2.HealingSelfWeight;
            c1.HealingTwoAlliesWeight = c2.HealingTwoAlliesWeight;
            c1.NavigationGridSize = c2.NavigationGridSize;
            c1.SecondsToReplaceInactivePlayer = c2.SecondsToReplaceInactivePlayer;
            c1.UpdatePathIntervalSeconds = c2.UpdatePathIntervalSeconds;
        }

        /// <summary>
        /// Copies aim-assist, collider, heal-bonus, movement-effect and spawn-invincibility
        /// settings by plain assignment.
        /// </summary>
        private void CopyCharacterConfig(CharacterConfig c1, CharacterConfig c2)
        {
            c1.AimAssistDelayWorksOnBarrelsOnly = c2.AimAssistDelayWorksOnBarrelsOnly;
            c1.AimAssistEnableTimeSeconds = c2.AimAssistEnableTimeSeconds;
            c1.ColliderHeight = c2.ColliderHeight;
            c1.ColliderRadius = c2.ColliderRadius;
            c1.CooperativeHealBonus = c2.CooperativeHealBonus;
            c1.MovementEffectMinDelta = c2.MovementEffectMinDelta;
            c1.SpawnInvincibilitySeconds = c2.SpawnInvincibilitySeconds;
        }

        /// <summary>
        /// Nearly every value here has a matching field ending in Op, and each pair is copied
        /// together. This keeps c1 from ending up with a value from ts2 next to an Op left over
        /// from its own earlier state.
        /// </summary>
        private void CopyCharacterModifier(CharacterModifier c1, CharacterModifier c2)
        {
            c1.ExitFromInvisibilityTime = c2.ExitFromInvisibilityTime;
            c1.ExitFromInvisibilityTimeOp = c2.ExitFromInvisibilityTimeOp;
            c1.GrenadeBarrierDamageReduction = c2.GrenadeBarrierDamageReduction;
            c1.GrenadeBarrierDamageReductionOp = c2.GrenadeBarrierDamageReductionOp;
            c1.GrenadeBarrierLifetime = c2.GrenadeBarrierLifetime;
            c1.GrenadeBarrierLifetimeOp = c2.GrenadeBarrierLifetimeOp;
            c1.GrenadeBarrierMode = c2.GrenadeBarrierMode;
            c1.GrenadeBarrierModeOp = c2.GrenadeBarrierModeOp;
            c1.GrenadeContactExplosingMode = c2.GrenadeContactExplosingMode;
            c1.GrenadeContactExplosingModeOp = c2.GrenadeContactExplosingModeOp;
            c1.GrenadeCooldownTime = c2.GrenadeCooldownTime;
            c1.GrenadeCooldownTimeOp = c2.GrenadeCooldownTimeOp;
            c1.GrenadeExplosingDamageMode = c2.GrenadeExplosingDamageMode;
            c1.GrenadeExplosingDamageModeOp = c2.GrenadeExplosingDamageModeOp;
            c1.GrenadeExplosingMaxDamage = c2.GrenadeExplosingMaxDamage;
            c1.GrenadeExplosingMaxDamageOp = c2.GrenadeExplosingMaxDamageOp;
            c1.GrenadeExplosingMinDamage = c2.GrenadeExplosingMinDamage;
            c1.GrenadeExplosingMinDamageOp = c2.GrenadeExplosingMinDamageOp;
            c1.GrenadeExplosingRadius = c2.GrenadeExplosingRadius;
            c1.GrenadeExplosingRadiusOp = c2.GrenadeExplosingRadiusOp;
            c1.GrenadeExplosingTime = c2.GrenadeExplosingTime;
            c1.GrenadeExplosingTimeOp = c2.GrenadeExplosingTimeOp;
            c1.GrenadeHealLifetime = c2.GrenadeHealLifetime;
            c1.GrenadeHealLifetimeOp = c2.GrenadeHealLifetimeOp;
            c1.GrenadeHealMode = c2.GrenadeHealMode;
            c1.GrenadeHealModeOp = c2.GrenadeHealModeOp;
            c1.GrenadeHealStrength = c2.GrenadeHealStrength;
            c1.GrenadeHealStrengthOp = c2.GrenadeHealStrengthOp;
            c1.GrenadeThrowingTime = c2.GrenadeThrowingTime;
            c1.GrenadeThrowingTimeOp = c2.GrenadeThrowingTimeOp;
            c1.HealRadius = c2.HealRadius;
            c1.HealRadiusOp = c2.HealRadiusOp;
            c1.HealSpeed = c2.HealSpeed;
            c1.HealSpeedOp = c2.HealSpeedOp;
            c1.InvisibilityCooldownTime = c2.InvisibilityCooldownTime;
            c1.InvisibilityCooldownTimeOp = c2.InvisibilityCooldownTimeOp;
            c1.Invisible = c2.Invisible;
            c1.InvisibleOp = c2.InvisibleOp;
            c1.MaxHealth = c2.MaxHealth;
            c1.MaxHealthOp = c2.MaxHealthOp;
            c1.MaxShield = c2.MaxShield;
            c1.MaxShieldOp = c2.MaxShieldOp;
            c1.RegenerationDelay = c2.RegenerationDelay;
            c1.RegenerationDelayOp = c2.RegenerationDelayOp;
            c1.RegenerationSpeed = c2.RegenerationSpeed;
            c1.RegenerationSpeedOp = c2.RegenerationSpeedOp;
            c1.ReviveTimeSeconds = c2.ReviveTimeSeconds;
            c1.ReviveTimeSecondsOp = c2.ReviveTimeSecondsOp;
            c1.RunSpeed = c2.RunSpeed;
            c1.RunSpeedOp = c2.RunSpeedOp;
            c1.ShieldGainAssist = c2.ShieldGainAssist;
            c1.ShieldGainAssistOp = c2.ShieldGainAssistOp;
            c1.ShieldGainKill = c2.ShieldGainKill;
            c1.ShieldGainKillOp = c2.ShieldGainKillOp;
            // Stage is the one field in this method without an Op partner, and it is copied on its
            // own.
            c1.Stage = c2.Stage;
            c1.SwitchFromGrenadeTime = c2.SwitchFromGrenadeTime;
            c1.SwitchFromGrenadeTimeOp = c2.SwitchFromGrenadeTimeOp;
            c1.SwitchToGrenadeTime = c2.SwitchToGrenadeTime;
            c1.SwitchToGrenadeTimeOp = c2.SwitchToGrenadeTimeOp;
            c1.TurnSpeed = c2.TurnSpeed;
            c1.TurnSpeedOp = c2.TurnSpeedOp;
            c1.WalkSpeed = c2.WalkSpeed;
            c1.WalkSpeedOp = c2.WalkSpeedOp;
        }

        /// <summary>
        /// Copies only Level and Name.
        /// </summary>
        private void CopyClass(Class c1, Class c2)
        {
            c1.Level = c2.Level;
            c1.Name = c2.Name;
        }

        /// <summary>
        /// Copies the client's plain values directly, then relinks Team through this set instead of
        /// taking ts2's Team object.
        /// </summary>
        private void CopyClient(Client c1, Client c2)
        {
            c1.AccountName = c2.AccountName;
            c1.BotDifficulty = c2.BotDifficulty;
            c1.CharacterId = c2.CharacterId;
            c1.ClassName = c2.ClassName;
            c1.EloRating = c2.EloRating;
            c1.IsBot = c2.IsBot;
            c1.Level = c2.Level;
            c1.Name = c2.Name;
            c1.RankPoints = c2.RankPoints;
            // A null Team in the source stays null in the destination; no lookup is attempted, so
            // no Id is read from a null reference.
            if (c2.Team == null)
            {
                c1.Team = null;
            }
            else
            {
                // Looks the team up by Id in this TableSet. For example, if c2.Team.Id is 3,
                // c1.Team becomes whatever this set's indexer returns for Id 3, not the object ts2
                // refers to.
                c1.Team = this[c2.Team.Id];
            }
        }

        /// <summary>
        /// Copies the character Id, effective health and the three DPS figures by plain assignment.
        /// </summary>
        private void CopyDebugCharacterInfo(DebugCharacterInfo c1, DebugCharacterInfo c2)
        {
            c1.CharacterId = c2.CharacterId;
            c1.DefaultWeaponDps = c2.DefaultWeaponDps;
            c1.EffectiveHealth = c2.EffectiveHealth;
            c1.PrimaryWeaponDps = c2.PrimaryWeaponDps;
            c1.SecondaryWeaponDps = c2.SecondaryWeaponDps;
        }

        /// <summary>
        /// Copies a single value, MovementEffectMinDelta.
        /// </summary>
        private void CopyEffectsConfig(EffectsConfig c1, EffectsConfig c2)
        {
            c1.MovementEffectMinDelta = c2.MovementEffectMinDelta;
        }

        /// <summary>
        /// Copies the barrel's position, collider shape, damage range, health, preview radius and
        /// respawn time. MinDamage and MaxDamage are copied independently, with no check of their
        /// order.
        /// </summary>
        private void CopyExplosiveBarrelStats(ExplosiveBarrelStats c1, ExplosiveBarrelStats c2)
        {
            c1.Center = c2.Center;
            c1.ColliderHeight = c2.ColliderHeight;
            c1.ColliderRadius = c2.ColliderRadius;
            c1.DamageRadius = c2.DamageRadius;
            c1.Health = c2.Health;
            c1.MaxDamage = c2.MaxDamage;
            c1.MinDamage = c2.MinDamage;
            c1.RadiusPreview = c2.RadiusPreview;
            c1.RespawnTime = c2.RespawnTime;
        }

        /// <summary>
        /// Copies only the message lifetime.
        /// </summary>
        private void CopyFloatingMessagesConfig(FloatingMessagesConfig c1, FloatingMessagesConfig c2)
        {
            c1.LifeTimeInSeconds = c2.LifeTimeInSeconds;
        }

        /// <summary>
        /// Copies the throw, bounce and starting-position settings plus R by plain assignment,
        /// without checking that the min and max angle or distance pairs stay ordered.
        /// </summary>
        private void CopyGrenadeConfig(GrenadeConfig c1, GrenadeConfig c2)
        {
            c1.FloorDampening = c2.FloorDampening;
            c1.FloorRestitution = c2.FloorRestitution;
            c1.Gravity = c2.Gravity;
            c1.GrenadeCancelTreshold = c2.GrenadeCancelTreshold;
            c1.MaxThrowAngle = c2.MaxThrowAngle;
            c1.MaxThrowDistance = c2.MaxThrowDistance;
            c1.MinThrowAngle = c2.MinThrowAngle;
            c1.MinThrowDistance = c2.MinThrowDistance;
            c1.R = c2.R;
            c1.StartingHeight = c2.StartingHeight;
            c1.StartingLocalX = c2.StartingLocalX;
            c1.StartingLocalY = c2.StartingLocalY;
            c1.TallWallHeight = c2.TallWallHeight;
            c1.WallRestitution = c2.WallRestitution;
        }

        /// <summary>
        /// Copies the spot's Center and CollideRadius.
        /// </summary>
        private void CopyInvisibilitySpotStats(InvisibilitySpotStats c1, InvisibilitySpotStats c2)
        {
            c1.Center = c2.Center;
            c1.CollideRadius = c2.CollideRadius;
        }

        /// <summary>
        /// ItemInstance holds two entity references, ItemType and Owner. Each is resolved by Id
        /// through this set's indexer with the same null handling as in CopyClient; the other
        /// fields are plain assignments.
        /// </summary>
        private void CopyItemInstance(ItemInstance c1, ItemInstance c2)
        {
            c1.Icon = c2.Icon;
            // A null ItemType stays null; otherwise the Id picks the item type from this set.
            if (c2.ItemType == null)
            {
                c1.ItemType = null;
            }
            else
            {
                c1.ItemType = this[c2.ItemType.Id];
            }
            c1.Level = c2.Level;
            // Owner is relinked the same way, so a copied item belongs to whatever this set holds
            // under the owner's Id.
            if (c2.Owner == null)
            {
                c1.Owner = null;
            }
            else
            {
                c1.Owner = this[c2.Owner.Id];
            }
            // Perks is assigned as-is, not looked up by Id like ItemType and Owner above.
            c1.Perks = c2.Perks;
            c1.Power = c2.Power;
            c1.Rarity = c2.Rarity;
        }

        /// <summary>
        /// Copies the type's Name and SlotName.
        /// </summary>
        private void CopyItemType(ItemType c1, ItemType c2)
        {
            c1.Name = c2.Name;
            c1.SlotName = c2.SlotName;
        }

        /// <summary>
        /// The view's ItemInstance is relinked by Id in this set, while Model and Name are assigned
        /// directly.
        /// </summary>
        private void CopyItemViewComponent(ItemViewComponent c1, ItemViewComponent c2)
        {
            // Null stays null here, matching the other reference fields in this file.
            if (c2.ItemInstance == null)
            {
                c1.ItemInstance = null;
            }
            else
            {
                c1.ItemInstance = this[c2.ItemInstance.Id];
            }
            c1.Model = c2.Model;
            c1.Name = c2.Name;
        }

        /// <summary>
        /// Copies the map name, both navigation clamp values and the grid size.
        /// </summary>
        private void CopyMapConfig(MapConfig c1, MapConfig c2)
        {
            c1.MapName = c2.MapName;
            c1.MapNavigationClampPositionX = c2.MapNavigationClampPositionX;
            c1.MapNavigationClampPositionY = c2.MapNavigationClampPositionY;
            c1.NavigationGridSize = c2.NavigationGridSize;
        }

        /// <summary>
        /// Copies the countdown, duration and GameId.
        /// </summary>
        private void CopyMatchConfig(MatchConfig c1, MatchConfig c2)
        {
            c1.CountdownSeconds = c2.CountdownSeconds;
            c1.DurationSeconds = c2.DurationSeconds;
            c1.GameId = c2.GameId;
        }

        /// <summary>
        /// Copies the GrenadesEnabled flag only.
        /// </summary>
        private void CopyMetaMatchOptions(MetaMatchOptions c1, MetaMatchOptions c2)
        {
            c1.GrenadesEnabled = c2.GrenadesEnabled;
        }

        /// <summary>
        /// Axis1, Axis2 and Vertices are assigned directly; this method does no element-by-element
        /// copying of Vertices.
        /// </summary>
        private void CopyPrecomputedColliderData(PrecomputedColliderData c1, PrecomputedColliderData c2)
        {
            c1.Axis1 = c2.Axis1;
            c1.Axis2 = c2.Axis2;
            c1.Vertices = c2.Vertices;
        }

        /// <summary>
        /// Copies Centre and Size directly and relinks Team by Id, using the same null handling as
        /// CopyClient.
        /// </summary>
        private void CopySpawnZone(SpawnZone c1, SpawnZone c2)
        {
            c1.Centre = c2.Centre;
            c1.Size = c2.Size;
            // A null team in the source leaves the destination's Team null instead of looking up
            // an Id.
            if (c2.Team == null)
            {
                c1.Team = null;
            }
            else
            {
                c1.Team = this[c2.Team.Id];
            }
        }

        /// <summary>
        /// Works on the WorldState BoxCollider type and copies its Height, RaycastRadius and Size.
        /// </summary>
        private void CopyStaticBoxCollider(Common.WorldState.BoxCollider c1, Common.WorldState.BoxCollider c2)
        {
            c1.Height = c2.Height;
            c1.RaycastRadius = c2.RaycastRadius;
            c1.Size = c2.Size;
        }

        /// <summary>
        /// Works on the WorldState CircleCollider type and copies its Height and Radius.
        /// </summary>
        private void CopyStaticCircleCollider(Common.WorldState.CircleCollider c1, Common.WorldState.CircleCollider c2)
        {
            c1.Height = c2.Height;
            c1.Radius = c2.Radius;
        }

        /// <summary>
        /// Copies no fields. Elsewhere in this file a Team is reached only through its Id, as in
        /// CopyClient and CopySpawnZone.
        /// </summary>
        private void CopyTeam(Team c1, Team c2)
        {
        }

        /// <summary>
        /// Copies the transform's Angle and Position.
        /// </summary>
        private void CopyTransform(Common.WorldState.Transform c1, Common.WorldState.Transform c2)
        {
            c1.Angle = c2.Angle;
            c1.Position = c2.Position;
        }

        /// <summary>
        /// As in CopyCharacterModifier, each weapon value is copied together with its Op field.
        /// This includes the three distance groups, where Distance0, Distance1 and Distance2 each
        /// bring their own DmgModifier and both matching Op fields.
        /// </summary>
        private void CopyWeaponModifier(WeaponModifier c1, WeaponModifier c2)
        {
            c1.AimingAssistConeAngle = c2.AimingAssistConeAngle;
            c1.AimingAssistConeAngleOp = c2.AimingAssistConeAngleOp;
            c1.Aoe = c2.Aoe;
            c1.AoeOp = c2.AoeOp;
            c1.BurningEffectDuration = c2.BurningEffectDuration;
            c1.BurningEffectDurationOp = c2.BurningEffectDurationOp;
            c1.BurningEffectEnabled = c2.BurningEffectEnabled;
            c1.BurningEffectEnabledOp = c2.BurningEffectEnabledOp;
            c1.BurningEffectTick = c2.BurningEffectTick;
            c1.BurningEffectTickOp = c2.BurningEffectTickOp;
            c1.BurningEffectValue = c2.BurningEffectValue;
            c1.BurningEffectValueOp = c2.BurningEffectValueOp;
            c1.BurstDelay = c2.BurstDelay;
            c1.BurstDelayOp = c2.BurstDelayOp;
            c1.BurstSize = c2.BurstSize;
            c1.BurstSizeOp = c2.BurstSizeOp;
            c1.ChargeDecreasingTime = c2.ChargeDecreasingTime;
            c1.ChargeDecreasingTimeOp = c2.ChargeDecreasingTimeOp;
            c1.ChargeEnabled = c2.ChargeEnabled;
            c1.ChargeEnabledOp = c2.ChargeEnabledOp;
            c1.ChargeIncreasingTime = c2.ChargeIncreasingTime;
            c1.ChargeIncreasingTimeOp = c2.ChargeIncreasingTimeOp;
            c1.ChargeMaxDmgModifier = c2.ChargeMaxDmgModifier;
            c1.ChargeMaxDmgModifierOp = c2.ChargeMaxDmgModifierOp;
            c1.ChargeMinDmgModifier = c2.ChargeMinDmgModifier;
            c1.ChargeMinDmgModifierOp = c2.ChargeMinDmgModifierOp;
            c1.ChargeSustainTime = c2.ChargeSustainTime;
            c1.ChargeSustainTimeOp = c2.ChargeSustainTimeOp;
            c1.ClipSize = c2.ClipSize;
            c1.ClipSizeOp = c2.ClipSizeOp;
            c1.CloseCombatAssistAngle = c2.CloseCombatAssistAngle;
            c1.CloseCombatAssistAngleOp = c2.CloseCombatAssistAngleOp;
            c1.CloseCombatAssistDistance = c2.CloseCombatAssistDistance;
            c1.CloseCombatAssistDistanceOp = c2.CloseCombatAssistDistanceOp;
            c1.Distance0 = c2.Distance0;
            c1.Distance0DmgModifier = c2.Distance0DmgModifier;
            c1.Distance0DmgModifierOp = c2.Distance0DmgModifierOp;
            c1.Distance0Op = c2.Distance0Op;
            c1.Distance1 = c2.Distance1;
            c1.Distance1DmgModifier = c2.Distance1DmgModifier;
            c1.Distance1DmgModifierOp = c2.Distance1DmgModifierOp;
            c1.Distance1Op = c2.Distance1Op;
            c1.Distance2 = c2.Distance2;
            c1.Distance2DmgModifier = c2.Distance2DmgModifier;
            c1.Distance2DmgModifierOp = c2.Distance2DmgModifierOp;
            c1.Distance2Op = c2.Distance2Op;
            c1.DistanceInfluenceEnabled = c2.DistanceInfluenceEnabled;
            c1.DistanceInfluenceEnabledOp = c2.DistanceInfluenceEnabledOp;
            c1.HideWeaponDuration = c2.HideWeaponDuration;
            c1.HideWeaponDurationOp = c2.HideWeaponDurationOp;
            c1.InitialAmmoReserve = c2.InitialAmmoReserve;
            c1.InitialAmmoReserveOp = c2.InitialAmmoReserveOp;
            c1.MaxAmmoReserve = c2.MaxAmmoReserve;
            c1.MaxAmmoReserveOp = c2.MaxAmmoReserveOp;
            c1.Penetrating = c2.Penetrating;
            c1.PenetratingOp = c2.PenetratingOp;
            c1.PowershotChargingTime = c2.PowershotChargingTime;
            c1.PowershotChargingTimeOp = c2.PowershotChargingTimeOp;
            c1.PowershotEnabled = c2.PowershotEnabled;
            c1.PowershotEnabledOp = c2.PowershotEnabledOp;
            c1.PowershotMaxDmgModifier = c2.PowershotMaxDmgModifier;
            c1.PowershotMaxDmgModifierOp = c2.PowershotMaxDmgModifierOp;
            c1.PowershotMinDmgModifier = c2.PowershotMinDmgModifier;
            c1.PowershotMinDmgModifierOp = c2.PowershotMinDmgModifierOp;
            c1.PrecisionBonusConeAngle = c2.PrecisionBonusConeAngle;
            c1.PrecisionBonusConeAngleOp = c2.PrecisionBonusConeAngleOp;
            c1.PrecisionBonusDmgModifier = c2.PrecisionBonusDmgModifier;
            c1.PrecisionBonusDmgModifierOp = c2.PrecisionBonusDmgModifierOp;
            c1.PrecisionBonusEnabled = c2.PrecisionBonusEnabled;
            c1.PrecisionBonusEnabledOp = c2.PrecisionBonusEnabledOp;
            c1.ReloadTime = c2.ReloadTime;
            c1.ReloadTimeOp = c2.ReloadTimeOp;
            c1.ShootingConeAngle = c2.ShootingConeAngle;
            c1.ShootingConeAngleOp = c2.ShootingConeAngleOp;
            c1.ShootOnRelease = c2.ShootOnRelease;
            c1.ShootOnReleaseOp = c2.ShootOnReleaseOp;
            c1.ShotDamage = c2.ShotDamage;
            c1.ShotDamageOp = c2.ShotDamageOp;
            c1.ShotDelay = c2.ShotDelay;
            c1.ShotDelayOp = c2.ShotDelayOp;
            c1.ShotDistance = c2.ShotDistance;
            c1.ShotDistanceOp = c2.ShotDistanceOp;
            c1.ShowWeaponDuration = c2.ShowWeaponDuration;
            c1.ShowWeaponDurationOp = c2.ShowWeaponDurationOp;
            c1.SlowEffectDuration = c2.SlowEffectDuration;
            c1.SlowEffectDurationOp = c2.SlowEffectDurationOp;
            c1.SlowEffectEnabled = c2.SlowEffectEnabled;
            c1.SlowEffectEnabledOp = c2.SlowEffectEnabledOp;
            c1.SlowEffectValue = c2.SlowEffectValue;
            c1.SlowEffectValueOp = c2.SlowEffectValueOp;
            // Stage again has no Op partner and is copied last, on its own.
            c1.Stage = c2.Stage;
        }

        /// <summary>
        /// Table-level copy. CopyIds runs before any field is copied, and the loop then advances e1
        /// once per source entry, pairing entries by position. For example, if ts2 holds two
        /// entries, its first entry is copied into this table's first entry and its second into the
        /// second. The result of MoveNext is not checked, so the pairing depends on both
        /// enumerations yielding the same number of entries in the same order after CopyIds.
        /// </summary>
        private void CopyAmmoPowerUpStats(TableSet ts2)
        {
            AmmoPowerUpStats.CopyIds(ts2.AmmoPowerUpStats);
            // The using declaration disposes the enumerator when the method returns, after the
            // loop has finished.
            using var e1 = this.AmmoPowerUpStats.ComponentValues.GetEnumerator();
            foreach (var c2 in ts2.AmmoPowerUpStats.ComponentValues)
            {
                // e1 has to advance before Current is read; skipping this step would leave Current
                // not referring to the entry that matches c2.
                e1.MoveNext();
                CopyAmmoPowerUpStats(e1.Current, c2);
            }
        }

        /// <summary>
        /// Same CopyIds-then-lockstep scheme, with each beacon receiving the values of the ts2
        /// beacon at the same position.
        /// </summary>
        private void CopyBeaconStats(TableSet ts2)
        {
            BeaconStats.CopyIds(ts2.BeaconStats);
            using var e1 = this.BeaconStats.ComponentValues.GetEnumerator();
            foreach (var c2 in ts2.BeaconStats.ComponentValues)
            {
                e1.MoveNext();
                CopyBeaconStats(e1.Current, c2);
            }
        }

        /// <summary>
        /// Bot difficulty entries are paired by position after CopyIds, the same way as the other
        /// tables.
        /// </summary>
        private void CopyBotDifficultyConfig(TableSet ts2)
        {
            BotDifficultyConfig.CopyIds(ts2.BotDifficultyConfig);
            using var e1 = this.BotDifficultyConfig.ComponentValues.GetEnumerator();
            foreach (var c2 in ts2.BotDifficultyConfig.ComponentValues)
            {
                e1.MoveNext();
                CopyBotDifficultyConfig(e1.Current, c2);
            }
        }

        /// <summary>
        /// Same pairing for the common bot settings; every paired entry gets all of its weights and
        /// flags overwritten.
        /// </summary>
        private void CopyBotsCommonConfig(TableSet ts2)
        {
            BotsCommonConfig.CopyIds(ts2.BotsCommonConfig);
            using var e1 = this.BotsCommonConfig.ComponentValues.GetEnumerator();
            foreach (var c2 in ts2.BotsCommonConfig.ComponentValues)
            {
                e1.MoveNext();
                CopyBotsCommonConfig(e1.Current, c2);
            }
        }

        /// <summary>
        /// Character configuration entries are copied in order after CopyIds aligns this table with
        /// ts2's.
        /// </summary>
        private void CopyCharacterConfig(TableSet ts2)
        {
            CharacterConfig.CopyIds(ts2.CharacterConfig);
            using var e1 = this.CharacterConfig.ComponentValues.GetEnumerator();
            foreach (var c2 in ts2.CharacterConfig.ComponentValues)
            {
                e1.MoveNext();
                CopyCharacterConfig(e1.Current, c2);
            }
        }

        /// <summary>
        /// Copies every modifier entry, with the value and Op pairs kept together by the
        /// field-level overload.
        /// </summary>
        private void CopyCharacterModifier(TableSet ts2)
        {
            CharacterModifier.CopyIds(ts2.CharacterModifier);
            using var e1 = this.CharacterModifier.ComponentValues.GetEnumerator();
            foreach (var c2 in ts2.CharacterModifier.ComponentValues)
            {
                e1.MoveNext();
                CopyCharacterModifier(e1.Current, c2);
            }
        }

        /// <summary>
        /// Class entries are aligned by CopyIds and then paired by position.
        /// </summary>
        private void CopyClass(TableSet ts2)
        {
            Class.CopyIds(ts2.Class);
            using var e1 = this.Class.ComponentValues.GetEnumerator();
            foreach (var c2 in ts2.Class.ComponentValues)
            {
                e1.MoveNext();
                CopyClass(e1.Current, c2);
            }
        }

        /// <summary>
        /// Each client's Team is read through this[c2.Team.Id]. The team a copied client ends up
        /// with therefore depends on what this set's indexer returns for that Id at the moment this
        /// method runs.
        /// </summary>
        private void CopyClient(TableSet ts2)
        {
            Client.CopyIds(ts2.Client);
            using var e1 = this.Client.ComponentValues.GetEnumerator();
            foreach (var c2 in ts2.Client.ComponentValues)
            {
                e1.MoveNext();
                CopyClient(e1.Current, c2);
            }
        }

        /// <summary>
        /// Debug character info entries are paired by position after CopyIds.
        /// </summary>
        private void CopyDebugCharacterInfo(TableSet ts2)
        {
            DebugCharacterInfo.CopyIds(ts2.DebugCharacterInfo);
            using var e1 = this.DebugCharacterInfo.ComponentValues.GetEnumerator();
            foreach (var c2 in ts2.DebugCharacterInfo.ComponentValues)
            {
                e1.MoveNext();
                CopyDebugCharacterInfo(e1.Current, c2);
            }
        }

        /// <summary>
        /// Effects configuration entries are copied one by one after CopyIds.
        /// </summary>
        private void CopyEffectsConfig(TableSet ts2)
        {
            EffectsConfig.CopyIds(ts2.EffectsConfig);
            using var e1 = this.EffectsConfig.ComponentValues.GetEnumerator();
            foreach (var c2 in ts2.EffectsConfig.ComponentValues)
            {
                e1.MoveNext();
                CopyEffectsConfig(e1.Current, c2);
            }
        }

        /// <summary>
        /// Barrel entries are aligned and then overwritten position by position.
        /// </summary>
        private void CopyExplosiveBarrelStats(TableSet ts2)
        {
            ExplosiveBarrelStats.CopyIds(ts2.ExplosiveBarrelStats);
            using var e1 = this.ExplosiveBarrelStats.ComponentValues.GetEnumerator();
            foreach (var c2 in ts2.ExplosiveBarrelStats.ComponentValues)
            {
                e1.MoveNext();
                CopyExplosiveBarrelStats(e1.Current, c2);
            }
        }

        /// <summary>
        /// Floating message settings are copied with the same pairing.
        /// </summary>
        private void CopyFloatingMessagesConfig(TableSet ts2)
        {
            FloatingMessagesConfig.CopyIds(ts2.FloatingMessagesConfig);
            using var e1 = this.FloatingMessagesConfig.ComponentValues.GetEnumerator();
            foreach (var c2 in ts2.FloatingMessagesConfig.ComponentValues)
            {
                e1.MoveNext();
                CopyFloatingMessagesConfig(e1.Current, c2);
            }
        }

        /// <summary>
        /// Grenade configuration entries are aligned by CopyIds and then copied field by field.
        /// </summary>
        private void CopyGrenadeConfig(TableSet ts2)
        {
            GrenadeConfig.CopyIds(ts2.GrenadeConfig);
            using var e1 = this.GrenadeConfig.ComponentValues.GetEnumerator();
            foreach (var c2 in ts2.GrenadeConfig.ComponentValues)
            {
                e1.MoveNext();
                CopyGrenadeConfig(e1.Current, c2);
            }
        }

        /// <summary>
        /// Invisibility spot entries are paired by position after CopyIds.
        /// </summary>
        private void CopyInvisibilitySpotStats(TableSet ts2)
        {
            InvisibilitySpotStats.CopyIds(ts2.InvisibilitySpotStats);
            using var e1 = this.InvisibilitySpotStats.ComponentValues.GetEnumerator();
            foreach (var c2 in ts2.InvisibilitySpotStats.ComponentValues)
            {
                e1.MoveNext();
                CopyInvisibilitySpotStats(e1.Current, c2);
            }
        }

        /// <summary>
        /// Each item's ItemType and Owner are resolved through this set's indexer. Their results
        /// depend on what this set returns for those Ids when this method runs.
        /// </summary>
        private void CopyItemInstance(TableSet ts2)
        {
            ItemInstance.CopyIds(ts2.ItemInstance);
            using var e1 = this.ItemInstance.ComponentValues.GetEnumerator();
            foreach (var c2 in ts2.ItemInstance.ComponentValues)
            {
                e1.MoveNext();
                CopyItemInstance(e1.Current, c2);
            }
        }

        /// <summary>
        /// Item type entries get Name and SlotName from the ts2 entry at the same position.
        /// </summary>
        private void CopyItemType(TableSet ts2)
        {
            ItemType.CopyIds(ts2.ItemType);
            using var e1 = this.ItemType.ComponentValues.GetEnumerator();
            foreach (var c2 in ts2.ItemType.ComponentValues)
            {
                e1.MoveNext();
                CopyItemType(e1.Current, c2);
            }
        }

        /// <summary>
        /// Views relink their ItemInstance by Id in this set, so each copied view follows whatever
        /// this set's indexer returns for that Id when this runs.
        /// </summary>
        private void CopyItemViewComponent(TableSet ts2)
        {
            ItemViewComponent.CopyIds(ts2.ItemViewComponent);
            using var e1 = this.ItemViewComponent.ComponentValues.GetEnumerator();
            foreach (var c2 in ts2.ItemViewComponent.ComponentValues)
            {
                e1.MoveNext();
                CopyItemViewComponent(e1.Current, c2);
            }
        }

        /// <summary>
        /// Map configuration entries are aligned and then copied in order.
        /// </summary>
        private void CopyMapConfig(TableSet ts2)
        {
            MapConfig.CopyIds(ts2.MapConfig);
            using var e1 = this.MapConfig.ComponentValues.GetEnumerator();
            foreach (var c2 in ts2.MapConfig.ComponentValues)
            {
                e1.MoveNext();
                CopyMapConfig(e1.Current, c2);
            }
        }

        /// <summary>
        /// Match configuration entries, including GameId, are copied position by position.
        /// </summary>
        private void CopyMatchConfig(TableSet ts2)
        {
            MatchConfig.CopyIds(ts2.MatchConfig);
            using var e1 = this.MatchConfig.ComponentValues.GetEnumerator();
            foreach (var c2 in ts2.MatchConfig.ComponentValues)
            {
                e1.MoveNext();
                CopyMatchConfig(e1.Current, c2);
            }
        }

        /// <summary>
        /// Meta match options are copied last in this file, using the same CopyIds-then-lockstep
        /// pairing.
        /// </summary>
        private void CopyMetaMatchOptions(TableSet ts2)
        {
            MetaMatchOptions.CopyIds(ts2.MetaMatchOptions);
            using var e1 = this.MetaMatchOptions.ComponentValues.GetEnumerator();
            foreach (var c2 in ts2.MetaMatchOptions.ComponentValues)
            {
                e1.MoveNext();
                CopyMetaMatchOptions(e1.Current, c2);
            }
        }
    }
}
