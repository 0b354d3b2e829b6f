/*
 * Copies component data from another TableSet into this one so that this set's components end up
 * matching the source's. Per-component methods take the destination first (c1) and the source
 * second (c2), and assign field by field. Fields that hold entity references are rebound: a null
 * stays null, and otherwise this set's indexer looks up the same Id. The per-table methods at the
 * end call CopyIds on this set's table first. For tables whose components carry fields, they then
 * walk both tables' ComponentValues in step and pass each pair to the matching per-component
 * method.
 */
namespace Aftermath.Common.WorldState {
  public sealed partial class TableSet {
    /// <summary>
    /// c1 receives the values and c2 supplies them. ModifierId is a plain value, but Subject is
    /// replaced by this set's own entry for c2.Subject.Id, so c1 does not keep c2's reference.
    /// </summary>
    void CopyActiveCharacterModifier(ActiveCharacterModifier c1, ActiveCharacterModifier c2) {
      c1.ModifierId = c2.ModifierId;
      // The null check has to come first, because reading .Id on a null Subject would throw a
      // NullReferenceException. For example, if c2.Subject has Id 7, c1.Subject becomes this[7];
      // if c2.Subject is null, c1.Subject is set to null and no lookup happens.
      if (c2.Subject == null) c1.Subject = null;
      else c1.Subject = this[c2.Subject.Id];
    }
    /// <summary>
    /// Same shape as the character-modifier copy, applied to the weapon-modifier component:
    /// ModifierId is copied as is and Subject is rebound by Id.
    /// </summary>
    void CopyActiveWeaponModifier(ActiveWeaponModifier c1, ActiveWeaponModifier c2) {
      c1.ModifierId = c2.ModifierId;
      if (c2.Subject == null) c1.Subject = null;
      else c1.Subject = this[c2.Subject.Id];
    }
    /// <summary>
    /// All eleven fields are assigned directly. This includes HuntTarget, ShootingTarget and
    /// IgnoredTarget, which are not passed through the indexer the way Subject-style references are
    /// elsewhere, so whatever they hold is carried over unchanged.
    /// </summary>
    void CopyAiBattleData(AiBattleData c1, AiBattleData c2) {
      c1.AimMagnitudeCompressed = c2.AimMagnitudeCompressed;
      c1.ConfigEntityId = c2.ConfigEntityId;
      c1.DoNothingUntil = c2.DoNothingUntil;
      c1.HuntTarget = c2.HuntTarget;
      c1.IgnoredTarget = c2.IgnoredTarget;
      c1.IgnoredTargetUntil = c2.IgnoredTargetUntil;
      c1.IsThrowingNow = c2.IsThrowingNow;
      c1.LastTimeFoundPath = c2.LastTimeFoundPath;
      c1.ReachAngleToTarget = c2.ReachAngleToTarget;
      c1.ShootingTarget = c2.ShootingTarget;
      c1.ThrowingTime = c2.ThrowingTime;
    }
    /// <summary>
    /// Empty body: Aimable has nothing to assign. The table-level CopyAimable below skips the value
    /// loop and relies on CopyIds alone.
    /// </summary>
    void CopyAimable(Aimable c1, Aimable c2) {
    }
    /// <summary>
    /// ClientTime, Direction and WorldTime are all copied, so the direction stays paired with the
    /// same two times it had in the source.
    /// </summary>
    void CopyAiming(Aiming c1, Aiming c2) {
      c1.ClientTime = c2.ClientTime;
      c1.Direction = c2.Direction;
      c1.WorldTime = c2.WorldTime;
    }
    void CopyAmmoPowerUp(AmmoPowerUp c1, AmmoPowerUp c2) {
      c1.PickedUpAmmo = c2.PickedUpAmmo;
      c1.StatsId = c2.StatsId;
    }
    void CopyAmmoToAdd(AmmoToAdd c1, AmmoToAdd c2) {
      c1.AmmoCount = c2.AmmoCount;
    }
    /// <summary>
    /// Source and target are held as plain ids here and copied directly. AssistTracking below holds
    /// entity references instead and rebinds them.
    /// </summary>
    void CopyAssistByKilling(AssistByKilling c1, AssistByKilling c2) {
      c1.SourceId = c2.SourceId;
      c1.TargetId = c2.TargetId;
    }
    void CopyAssistedAimingUser(AssistedAimingUser c1, AssistedAimingUser c2) {
    }
    /// <summary>
    /// Source and Target are rebound independently, so one can be null while the other is resolved.
    /// Time is a plain copy.
    /// </summary>
    void CopyAssistTracking(AssistTracking c1, AssistTracking c2) {
      if (c2.Source == null) c1.Source = null;
      else c1.Source = this[c2.Source.Id];
      if (c2.Target == null) c1.Target = null;
      else c1.Target = this[c2.Target.Id];
      c1.Time = c2.Time;
    }
    void CopyAvatar(Avatar c1, Avatar c2) {
      c1.DeltaTimeWithClient = c2.DeltaTimeWithClient;
      c1.LastInputTime = c2.LastInputTime;
    }
    /// <summary>
    /// The five barrier numbers are copied directly; only Owner goes through the indexer.
    /// </summary>
    void CopyBarrierShield(BarrierShield c1, BarrierShield c2) {
      c1.BarrierDamageReductionPercent = c2.BarrierDamageReductionPercent;
      c1.BarrierFinishTime = c2.BarrierFinishTime;
      c1.BarrierLifetime = c2.BarrierLifetime;
      c1.BarrierRadius = c2.BarrierRadius;
      c1.BlockedDamageByBarrier = c2.BlockedDamageByBarrier;
      if (c2.Owner == null) c1.Owner = null;
      else c1.Owner = this[c2.Owner.Id];
    }
    void CopyBeacon(Beacon c1, Beacon c2) {
      c1.CaptureTeamId = c2.CaptureTeamId;
      c1.ElapsedTime = c2.ElapsedTime;
      c1.StatsId = c2.StatsId;
      c1.TeamId = c2.TeamId;
    }
    void CopyBeaconInvader(BeaconInvader c1, BeaconInvader c2) {
      c1.TeamId = c2.TeamId;
    }
    /// <summary>
    /// Bot carries no fields, so there is nothing to assign for it.
    /// </summary>
    void CopyBot(Bot c1, Bot c2) {
    }
    /// <summary>
    /// From and To are rebound separately. For example, if From is null and To has Id 12, c1.From
    /// ends up null and c1.To ends up this[12].
    /// </summary>
    void CopyChangeWeapon(ChangeWeapon c1, ChangeWeapon c2) {
      if (c2.From == null) c1.From = null;
      else c1.From = this[c2.From.Id];
      if (c2.To == null) c1.To = null;
      else c1.To = this[c2.To.Id];
    }
    void CopyCharacterRotation(CharacterRotation c1, CharacterRotation c2) {
      c1.ToAngle = c2.ToAngle;
    }
    /// <summary>
    /// Copies all 31 stat fields directly, none of them references. The grenade fields share names
    /// with those in GrenadeStats, but the two components are copied independently, so each keeps
    /// only what its own source held.
    /// </summary>
    void CopyCharacterStats(CharacterStats c1, CharacterStats c2) {
      c1.ExitFromInvisibilityTime = c2.ExitFromInvisibilityTime;
      c1.GrenadeBarrierDamageReduction = c2.GrenadeBarrierDamageReduction;
      c1.GrenadeBarrierLifetime = c2.GrenadeBarrierLifetime;
      c1.GrenadeBarrierMode = c2.GrenadeBarrierMode;
      c1.GrenadeContactExplosingMode = c2.GrenadeContactExplosingMode;
      c1.GrenadeCooldownTime = c2.GrenadeCooldownTime;
      c1.GrenadeExplosingDamageMode = c2.GrenadeExplosingDamageMode;
      c1.GrenadeExplosingMaxDamage = c2.GrenadeExplosingMaxDamage;
      c1.GrenadeExplosingMinDamage = c2.GrenadeExplosingMinDamage;
      c1.GrenadeExplosingRadius = c2.GrenadeExplosingRadius;
      c1.GrenadeExplosingTime = c2.GrenadeExplosingTime;
      c1.GrenadeHealLifetime = c2.GrenadeHealLifetime;
      c1.GrenadeHealMode = c2.GrenadeHealMode;
      c1.GrenadeHealStrength = c2.GrenadeHealStrength;
      c1.GrenadeThrowingTime = c2.GrenadeThrowingTime;
      c1.HealRadius = c2.HealRadius;
      c1.HealSpeed = c2.HealSpeed;
      c1.InvisibilityCooldownTime = c2.InvisibilityCooldownTime;
      c1.Invisible = c2.Invisible;
      c1.MaxHealth = c2.MaxHealth;
      c1.MaxShield = c2.MaxShield;
      c1.RegenerationDelay = c2.RegenerationDelay;
      c1.RegenerationSpeed = c2.RegenerationSpeed;
      c1.ReviveTimeSeconds = c2.ReviveTimeSeconds;
      c1.RunSpeed = c2.RunSpeed;
      c1.ShieldGainAssist = c2.ShieldGainAssist;
      c1.ShieldGainKill = c2.ShieldGainKill;
      c1.SwitchFromGrenadeTime = c2.SwitchFromGrenadeTime;
      c1.SwitchToGrenadeTime = c2.SwitchToGrenadeTime;
      c1.TurnSpeed = c2.TurnSpeed;
      c1.WalkSpeed = c2.WalkSpeed;
    }
    void CopyClientWeaponChargeProgress(ClientWeaponChargeProgress c1, ClientWeaponChargeProgress c2) {
      c1.Progress = c2.Progress;
    }
    /// <summary>
    /// FinishTime and CloseCombat are plain copies; only Target is rebound by Id.
    /// </summary>
    void CopyCurrentTarget(CurrentTarget c1, CurrentTarget c2) {
      c1.CloseCombat = c2.CloseCombat;
      c1.FinishTime = c2.FinishTime;
      if (c2.Target == null) c1.Target = null;
      else c1.Target = this[c2.Target.Id];
    }
    /// <summary>
    /// Trigger is copied as a value, and Weapon is rebound to this set's entry with the same Id.
    /// </summary>
    void CopyCurrentWeapon(CurrentWeapon c1, CurrentWeapon c2) {
      c1.Trigger = c2.Trigger;
      if (c2.Weapon == null) c1.Weapon = null;
      else c1.Weapon = this[c2.Weapon.Id];
    }
    /// <summary>
    /// Medium, Source and Victim are rebound by Id. AbsorbedByShield, DamageProgress, DamageType,
    /// Grenade, SourcePosition, Total and WeaponInstanceId are assigned directly, and Grenade in
    /// particular is not looked up through the indexer.
    /// </summary>
    void CopyDamage(Damage c1, Damage c2) {
      c1.AbsorbedByShield = c2.AbsorbedByShield;
      c1.DamageProgress = c2.DamageProgress;
      c1.DamageType = c2.DamageType;
      c1.Grenade = c2.Grenade;
      if (c2.Medium == null) c1.Medium = null;
      else c1.Medium = this[c2.Medium.Id];
      if (c2.Source == null) c1.Source = null;
      else c1.Source = this[c2.Source.Id];
      c1.SourcePosition = c2.SourcePosition;
      c1.Total = c2.Total;
      if (c2.Victim == null) c1.Victim = null;
      else c1.Victim = this[c2.Victim.Id];
      c1.WeaponInstanceId = c2.WeaponInstanceId;
    }
    /// <summary>
    /// Only Victim is carried, and it is rebound the same way as in Damage.
    /// </summary>
    void CopyDamageAiInfo(DamageAiInfo c1, DamageAiInfo c2) {
      if (c2.Victim == null) c1.Victim = null;
      else c1.Victim = this[c2.Victim.Id];
    }
    void CopyDamageMarker(DamageMarker c1, DamageMarker c2) {
      if (c2.Source == null) c1.Source = null;
      else c1.Source = this[c2.Source.Id];
      if (c2.Target == null) c1.Target = null;
      else c1.Target = this[c2.Target.Id];
      c1.Time = c2.Time;
    }
    /// <summary>
    /// The numeric and type fields are copied directly; Source and Target are each rebound on their
    /// own, so either can be null.
    /// </summary>
    void CopyDamageNumber(DamageNumber c1, DamageNumber c2) {
      c1.CreatedTime = c2.CreatedTime;
      c1.Damage = c2.Damage;
      c1.DamageProgress = c2.DamageProgress;
      c1.DamageType = c2.DamageType;
      if (c2.Source == null) c1.Source = null;
      else c1.Source = this[c2.Source.Id];
      if (c2.Target == null) c1.Target = null;
      else c1.Target = this[c2.Target.Id];
    }
    /// <summary>
    /// This method and the three Destroy copies below have empty bodies because their components
    /// carry no fields.
    /// </summary>
    void CopyDeleteActiveModifiers(DeleteActiveModifiers c1, DeleteActiveModifiers c2) {
    }
    void CopyDestroyAmmoPowerUp(DestroyAmmoPowerUp c1, DestroyAmmoPowerUp c2) {
    }
    void CopyDestroyCharacter(DestroyCharacter c1, DestroyCharacter c2) {
    }
    void CopyDestroyExplosiveBarrel(DestroyExplosiveBarrel c1, DestroyExplosiveBarrel c2) {
    }
    /// <summary>
    /// Copies the three fields of the BoxCollider component this method takes: Height,
    /// RaycastRadius and Size.
    /// </summary>
    void CopyDynamicBoxCollider(BoxCollider c1, BoxCollider c2) {
      c1.Height = c2.Height;
      c1.RaycastRadius = c2.RaycastRadius;
      c1.Size = c2.Size;
    }
    /// <summary>
    /// Copies Height and Radius of the CircleCollider component this method takes.
    /// </summary>
    void CopyDynamicCircleCollider(CircleCollider c1, CircleCollider c2) {
      c1.Height = c2.Height;
      c1.Radius = c2.Radius;
    }
    void CopyExplosiveBarrel(ExplosiveBarrel c1, ExplosiveBarrel c2) {
    }
    /// <summary>
    /// TargetId is a plain id, and DeleteOnThisTick is carried over, so a flag that is set in the
    /// source is also set here.
    /// </summary>
    void CopyExtinguishBurning(ExtinguishBurning c1, ExtinguishBurning c2) {
      c1.DeleteOnThisTick = c2.DeleteOnThisTick;
      c1.TargetId = c2.TargetId;
    }
    void CopyFloatingMessage(FloatingMessage c1, FloatingMessage c2) {
      if (c2.Owner == null) c1.Owner = null;
      else c1.Owner = this[c2.Owner.Id];
      c1.Time = c2.Time;
      c1.Type = c2.Type;
    }
    /// <summary>
    /// Type is copied directly; Initiator is rebound through the indexer, and a null Initiator
    /// stays null.
    /// </summary>
    void CopyGameplayEvent(GameplayEvent c1, GameplayEvent c2) {
      if (c2.Initiator == null) c1.Initiator = null;
      else c1.Initiator = this[c2.Initiator.Id];
      c1.Type = c2.Type;
    }
    void CopyGhost(Ghost c1, Ghost c2) {
      c1.InvisibilityEndTime = c2.InvisibilityEndTime;
      c1.IsInHidingZone = c2.IsInHidingZone;
    }
    void CopyGhostAbilityLock(GhostAbilityLock c1, GhostAbilityLock c2) {
      c1.EndTime = c2.EndTime;
    }
    /// <summary>
    /// Owner is the only field, and it is rebound by Id.
    /// </summary>
    void CopyGrenade(Grenade c1, Grenade c2) {
      if (c2.Owner == null) c1.Owner = null;
      else c1.Owner = this[c2.Owner.Id];
    }
    void CopyGrenadeCollision(GrenadeCollision c1, GrenadeCollision c2) {
      c1.Position = c2.Position;
    }
    void CopyGrenadeCooldown(GrenadeCooldown c1, GrenadeCooldown c2) {
      c1.EndTime = c2.EndTime;
    }
    /// <summary>
    /// Owner is rebound, while Position is copied as a value.
    /// </summary>
    void CopyGrenadeExplosing(GrenadeExplosing c1, GrenadeExplosing c2) {
      if (c2.Owner == null) c1.Owner = null;
      else c1.Owner = this[c2.Owner.Id];
      c1.Position = c2.Position;
    }
    void CopyGrenadeExplosingTimer(GrenadeExplosingTimer c1, GrenadeExplosingTimer c2) {
      c1.StartTime = c2.StartTime;
    }
    /// <summary>
    /// Copies the three in-hand fields directly, using the member name GrenadeInCanceArea as it is
    /// spelled on the component.
    /// </summary>
    void CopyGrenadeInHand(GrenadeInHand c1, GrenadeInHand c2) {
      c1.AimMagnitudeCompressed = c2.AimMagnitudeCompressed;
      c1.Angle = c2.Angle;
      c1.GrenadeInCanceArea = c2.GrenadeInCanceArea;
    }
    void CopyGrenadeMovement(GrenadeMovement c1, GrenadeMovement c2) {
      c1.Height = c2.Height;
      c1.Velocity = c2.Velocity;
      c1.VerticalVelocity = c2.VerticalVelocity;
    }
    /// <summary>
    /// Twelve grenade fields with the same names as the matching ones in CharacterStats. Here they
    /// come only from the GrenadeStats source.
    /// </summary>
    void CopyGrenadeStats(GrenadeStats c1, GrenadeStats c2) {
      c1.GrenadeBarrierDamageReduction = c2.GrenadeBarrierDamageReduction;
      c1.GrenadeBarrierLifetime = c2.GrenadeBarrierLifetime;
      c1.GrenadeBarrierMode = c2.GrenadeBarrierMode;
      c1.GrenadeContactExplosingMode = c2.GrenadeContactExplosingMode;
      c1.GrenadeExplosingDamageMode = c2.GrenadeExplosingDamageMode;
      c1.GrenadeExplosingMaxDamage = c2.GrenadeExplosingMaxDamage;
      c1.GrenadeExplosingMinDamage = c2.GrenadeExplosingMinDamage;
      c1.GrenadeExplosingRadius = c2.GrenadeExplosingRadius;
      c1.GrenadeExplosingTime = c2.GrenadeExplosingTime;
      c1.GrenadeHealLifetime = c2.GrenadeHealLifetime;
      c1.GrenadeHealMode = c2.GrenadeHealMode;
      c1.GrenadeHealStrength = c2.GrenadeHealStrength;
    }
    /// <summary>
    /// Hp is a plain copy; Source and Target are rebound independently.
    /// </summary>
    void CopyHeal(Heal c1, Heal c2) {
      c1.Hp = c2.Hp;
      if (c2.Source == null) c1.Source = null;
      else c1.Source = this[c2.Source.Id];
      if (c2.Target == null) c1.Target = null;
      else c1.Target = this[c2.Target.Id];
    }
    void CopyHealable(Healable c1, Healable c2) {
    }
    void CopyHealer(Healer c1, Healer c2) {
      c1.HealRadius = c2.HealRadius;
      c1.HealSpeed = c2.HealSpeed;
      c1.StartHealTick = c2.StartHealTick;
    }
    /// <summary>
    /// The five healing numbers and the IsHealedOnce flag are copied directly; Owner is rebound by
    /// Id.
    /// </summary>
    void CopyHealingPool(HealingPool c1, HealingPool c2) {
      c1.HealingFinishTime = c2.HealingFinishTime;
      c1.HealingLifetime = c2.HealingLifetime;
      c1.HealingPerSecond = c2.HealingPerSecond;
      c1.HealingRadius = c2.HealingRadius;
      c1.IsHealedOnce = c2.IsHealedOnce;
      if (c2.Owner == null) c1.Owner = null;
      else c1.Owner = this[c2.Owner.Id];
    }
    /// <summary>
    /// Hp, Max, DisplayPercent and LastDamageTime are copied independently. Nothing here recomputes
    /// DisplayPercent from Hp and Max, so it keeps the source's value.
    /// </summary>
    void CopyHealth(Health c1, Health c2) {
      c1.DisplayPercent = c2.DisplayPercent;
      c1.Hp = c2.Hp;
      c1.LastDamageTime = c2.LastDamageTime;
      c1.Max = c2.Max;
    }
    void CopyHostilityGroup(HostilityGroup c1, HostilityGroup c2) {
      c1.HostilityLayer = c2.HostilityLayer;
    }
    void CopyInsideInSteam(InsideInSteam c1, InsideInSteam c2) {
    }
    void CopyInvincibility(Invincibility c1, Invincibility c2) {
      c1.FadeTime = c2.FadeTime;
    }
    void CopyInvisible(Invisible c1, Invisible c2) {
    }
    /// <summary>
    /// Follows the Damage pattern: Medium, Source and Target are rebound, while Grenade, Time and
    /// WeaponInstanceId are assigned directly.
    /// </summary>
    void CopyKill(Kill c1, Kill c2) {
      c1.Grenade = c2.Grenade;
      if (c2.Medium == null) c1.Medium = null;
      else c1.Medium = this[c2.Medium.Id];
      if (c2.Source == null) c1.Source = null;
      else c1.Source = this[c2.Source.Id];
      if (c2.Target == null) c1.Target = null;
      else c1.Target = this[c2.Target.Id];
      c1.Time = c2.Time;
      c1.WeaponInstanceId = c2.WeaponInstanceId;
    }
    void CopyLastDamageDirection(LastDamageDirection c1, LastDamageDirection c2) {
      c1.LastDamageDirectionVector = c2.LastDamageDirectionVector;
    }
    /// <summary>
    /// Both avatars are held as plain ids and copied without any lookup.
    /// </summary>
    void CopyLineOfSight(LineOfSight c1, LineOfSight c2) {
      c1.Avatar1Id = c2.Avatar1Id;
      c1.Avatar2Id = c2.Avatar2Id;
    }
    void CopyMatchResult(MatchResult c1, MatchResult c2) {
    }
    void CopyMovement(Movement c1, Movement c2) {
      c1.Velocity = c2.Velocity;
    }
    void CopyMovementExact(MovementExact c1, MovementExact c2) {
      c1.Velocity = c2.Velocity;
    }
    void CopyPhysicsDynamicBody(PhysicsDynamicBody c1, PhysicsDynamicBody c2) {
      c1.CollisionLayer = c2.CollisionLayer;
    }
    void CopyPickuper(Pickuper c1, Pickuper c2) {
    }
    /// <summary>
    /// Both state fields, S0 and S1, are copied together. Copying only one would leave this set's
    /// pair made of one old value and one source value.
    /// </summary>
    void CopyRandom(Random c1, Random c2) {
      c1.S0 = c2.S0;
      c1.S1 = c2.S1;
    }
    void CopyRegeneration(Regeneration c1, Regeneration c2) {
    }
    void CopyRequestAvatarSpawn(RequestAvatarSpawn c1, RequestAvatarSpawn c2) {
      c1.RequestTime = c2.RequestTime;
      c1.Time = c2.Time;
    }
    void CopyRequestSpawnAmmoPowerUp(RequestSpawnAmmoPowerUp c1, RequestSpawnAmmoPowerUp c2) {
      c1.AmmoPowerUpStatsId = c2.AmmoPowerUpStatsId;
      c1.Time = c2.Time;
    }
    void CopyRequestSpawnBarrel(RequestSpawnBarrel c1, RequestSpawnBarrel c2) {
      c1.BarrelStatsId = c2.BarrelStatsId;
      c1.Time = c2.Time;
    }
    /// <summary>
    /// Assists, Deaths and Kills are three independent counters, each copied as is.
    /// </summary>
    void CopyScore(Score c1, Score c2) {
      c1.Assists = c2.Assists;
      c1.Deaths = c2.Deaths;
      c1.Kills = c2.Kills;
    }
    void CopySelectedWeaponSlot(SelectedWeaponSlot c1, SelectedWeaponSlot c2) {
      c1.Current = c2.Current;
    }
    void CopySelectingTarget(SelectingTarget c1, SelectingTarget c2) {
    }
    /// <summary>
    /// Ap, Max and DisplayPercent are copied as they are; as with Health, nothing is derived here.
    /// </summary>
    void CopyShield(Shield c1, Shield c2) {
      c1.Ap = c2.Ap;
      c1.DisplayPercent = c2.DisplayPercent;
      c1.Max = c2.Max;
    }
    void CopyShieldRegenerationEvent(ShieldRegenerationEvent c1, ShieldRegenerationEvent c2) {
      c1.StartTime = c2.StartTime;
    }
    void CopyShootRequest(ShootRequest c1, ShootRequest c2) {
    }
    /// <summary>
    /// ShooterId is a plain id copied directly, while Target is rebound through the indexer.
    /// </summary>
    void CopyShot(Shot c1, Shot c2) {
      c1.IsShooting = c2.IsShooting;
      c1.ShooterId = c2.ShooterId;
      c1.ShotPlayerWorldTime = c2.ShotPlayerWorldTime;
      c1.ShotTime = c2.ShotTime;
      if (c2.Target == null) c1.Target = null;
      else c1.Target = this[c2.Target.Id];
    }
    void CopyShotDamage(ShotDamage c1, ShotDamage c2) {
      c1.DamageChargeProgress = c2.DamageChargeProgress;
      c1.DamageType = c2.DamageType;
      c1.Value = c2.Value;
    }
    /// <summary>
    /// EntityId and SourceId are plain ids and are not resolved through the indexer.
    /// </summary>
    void CopyShotDamageAfflicted(ShotDamageAfflicted c1, ShotDamageAfflicted c2) {
      c1.EntityId = c2.EntityId;
      c1.SourceId = c2.SourceId;
    }
    /// <summary>
    /// HostilityLayer is a value; ShotEntity and TargetEntity are two separate references, each
    /// rebound by its own Id.
    /// </summary>
    void CopyShotTarget(ShotTarget c1, ShotTarget c2) {
      c1.HostilityLayer = c2.HostilityLayer;
      if (c2.ShotEntity == null) c1.ShotEntity = null;
      else c1.ShotEntity = this[c2.ShotEntity.Id];
      if (c2.TargetEntity == null) c1.TargetEntity = null;
      else c1.TargetEntity = this[c2.TargetEntity.Id];
    }
    void CopySpawnAvatar(SpawnAvatar c1, SpawnAvatar c2) {
    }
    void CopySpawnInZone(SpawnInZone c1, SpawnInZone c2) {
      c1.TeamId = c2.TeamId;
    }
    /// <summary>
    /// OwnerId, TargetId and WeaponId are plain ids, so nothing here depends on the indexer.
    /// </summary>
    void CopyStaticBurningEffect(StaticBurningEffect c1, StaticBurningEffect c2) {
      c1.BurningTick = c2.BurningTick;
      c1.OwnerId = c2.OwnerId;
      c1.TargetId = c2.TargetId;
      c1.WeaponId = c2.WeaponId;
    }
    void CopyStaticSlowingEffect(StaticSlowingEffect c1, StaticSlowingEffect c2) {
      c1.TargetId = c2.TargetId;
      c1.Value = c2.Value;
    }
    void CopyThrowingGrenade(ThrowingGrenade c1, ThrowingGrenade c2) {
      c1.AimMagnitude = c2.AimMagnitude;
      c1.FinishTime = c2.FinishTime;
      c1.ThrowAngle = c2.ThrowAngle;
    }
    void CopyThrowingGrenadeRequest(ThrowingGrenadeRequest c1, ThrowingGrenadeRequest c2) {
    }
    /// <summary>
    /// All six timing and damage fields of the burning timer are copied directly.
    /// </summary>
    void CopyTimerBurningEffect(TimerBurningEffect c1, TimerBurningEffect c2) {
      c1.FinishTime = c2.FinishTime;
      c1.InitBurningDamage = c2.InitBurningDamage;
      c1.NextTimeTick = c2.NextTimeTick;
      c1.PerTickDamage = c2.PerTickDamage;
      c1.StartTime = c2.StartTime;
      c1.TotalDamage = c2.TotalDamage;
    }
    void CopyTimerSlowingEffect(TimerSlowingEffect c1, TimerSlowingEffect c2) {
      c1.FinishTime = c2.FinishTime;
      c1.StartTime = c2.StartTime;
    }
    /// <summary>
    /// Transform and TransformExact below have the same two fields but are separate components,
    /// each copied from its own source.
    /// </summary>
    void CopyTransform(Transform c1, Transform c2) {
      c1.Angle = c2.Angle;
      c1.Position = c2.Position;
    }
    void CopyTransformExact(TransformExact c1, TransformExact c2) {
      c1.Angle = c2.Angle;
      c1.Position = c2.Position;
    }
    /// <summary>
    /// Owner is rebound by Id; ItemInstanceId and Slot are assigned as values.
    /// </summary>
    void CopyWeapon(Weapon c1, Weapon c2) {
      c1.ItemInstanceId = c2.ItemInstanceId;
      if (c2.Owner == null) c1.Owner = null;
      else c1.Owner = this[c2.Owner.Id];
      c1.Slot = c2.Slot;
    }
    /// <summary>
    /// Clip count, reserve count and LastShotTime are copied together, so the ammo state matches
    /// the source exactly.
    /// </summary>
    void CopyWeaponAmmo(WeaponAmmo c1, WeaponAmmo c2) {
      c1.AmmoInClip = c2.AmmoInClip;
      c1.AmmoInReserve = c2.AmmoInReserve;
      c1.LastShotTime = c2.LastShotTime;
    }
    void CopyWeaponCustomisation(WeaponCustomisation c1, WeaponCustomisation c2) {
    }
    void CopyWeaponDamageChanging(WeaponDamageChanging c1, WeaponDamageChanging c2) {
      c1.Multiplier = c2.Multiplier;
      c1.Time = c2.Time;
      c1.Trend = c2.Trend;
    }
    void CopyWeaponDamageCharge(WeaponDamageCharge c1, WeaponDamageCharge c2) {
    }
    void CopyWeaponDamageReduction(WeaponDamageReduction c1, WeaponDamageReduction c2) {
      c1.FromDistance = c2.FromDistance;
      c1.FromOrientation = c2.FromOrientation;
    }
    void CopyWeaponFloatingDamage(WeaponFloatingDamage c1, WeaponFloatingDamage c2) {
      c1.Multiplier = c2.Multiplier;
      c1.Progress = c2.Progress;
    }
    void CopyWeaponGetReady(WeaponGetReady c1, WeaponGetReady c2) {
    }
    void CopyWeaponHolstered(WeaponHolstered c1, WeaponHolstered c2) {
    }
    void CopyWeaponHolstering(WeaponHolstering c1, WeaponHolstering c2) {
      c1.FinishTime = c2.FinishTime;
    }
    void CopyWeaponLowered(WeaponLowered c1, WeaponLowered c2) {
    }
    void CopyWeaponLowering(WeaponLowering c1, WeaponLowering c2) {
      c1.FinishTime = c2.FinishTime;
    }
    void CopyWeaponPowershot(WeaponPowershot c1, WeaponPowershot c2) {
    }
    void CopyWeaponReady(WeaponReady c1, WeaponReady c2) {
    }
    void CopyWeaponReloading(WeaponReloading c1, WeaponReloading c2) {
      c1.FinishTime = c2.FinishTime;
    }
    void CopyWeaponRising(WeaponRising c1, WeaponRising c2) {
      c1.FinishTime = c2.FinishTime;
    }
    void CopyWeaponShooting(WeaponShooting c1, WeaponShooting c2) {
      c1.BurstBulletCounter = c2.BurstBulletCounter;
    }
    void CopyWeaponShotLastBullet(WeaponShotLastBullet c1, WeaponShotLastBullet c2) {
    }
    /// <summary>
    /// Copies all 45 weapon stat fields directly; none of them is a reference, so no indexer lookup
    /// happens here.
    /// </summary>
    void CopyWeaponStats(WeaponStats c1, WeaponStats c2) {
      c1.AimingAssistConeAngle = c2.AimingAssistConeAngle;
      c1.Aoe = c2.Aoe;
      c1.BurningEffectDuration = c2.BurningEffectDuration;
      c1.BurningEffectEnabled = c2.BurningEffectEnabled;
      c1.BurningEffectTick = c2.BurningEffectTick;
      c1.BurningEffectValue = c2.BurningEffectValue;
      c1.BurstDelay = c2.BurstDelay;
      c1.BurstSize = c2.BurstSize;
      c1.ChargeDecreasingTime = c2.ChargeDecreasingTime;
      c1.ChargeEnabled = c2.ChargeEnabled;
      c1.ChargeIncreasingTime = c2.ChargeIncreasingTime;
      c1.ChargeMaxDmgModifier = c2.ChargeMaxDmgModifier;
      c1.ChargeMinDmgModifier = c2.ChargeMinDmgModifier;
      c1.ChargeSustainTime = c2.ChargeSustainTime;
      c1.ClipSize = c2.ClipSize;
      c1.CloseCombatAssistAngle = c2.CloseCombatAssistAngle;
      c1.CloseCombatAssistDistance = c2.CloseCombatAssistDistance;
      c1.Distance0 = c2.Distance0;
      c1.Distance0DmgModifier = c2.Distance0DmgModifier;
      c1.Distance1 = c2.Distance1;
      c1.Distance1DmgModifier = c2.Distance1DmgModifier;
      c1.Distance2 = c2.Distance2;
      c1.Distance2DmgModifier = c2.Distance2DmgModifier;
      c1.DistanceInfluenceEnabled = c2.DistanceInfluenceEnabled;
      c1.HideWeaponDuration = c2.HideWeaponDuration;
      c1.InitialAmmoReserve = c2.InitialAmmoReserve;
      c1.MaxAmmoReserve = c2.MaxAmmoReserve;
      c1.Penetrating = c2.Penetrating;
      c1.PowershotChargingTime = c2.PowershotChargingTime;
      c1.PowershotEnabled = c2.PowershotEnabled;
      c1.PowershotMaxDmgModifier = c2.PowershotMaxDmgModifier;
      c1.PowershotMinDmgModifier = c2.PowershotMinDmgModifier;
      c1.PrecisionBonusConeAngle = c2.PrecisionBonusConeAngle;
      c1.PrecisionBonusDmgModifier = c2.PrecisionBonusDmgModifier;
      c1.PrecisionBonusEnabled = c2.PrecisionBonusEnabled;
      c1.ReloadTime = c2.ReloadTime;
      c1.ShootingConeAngle = c2.ShootingConeAngle;
      c1.ShootOnRelease = c2.ShootOnRelease;
      c1.ShotDamage = c2.ShotDamage;
      c1.ShotDelay = c2.ShotDelay;
      c1.ShotDistance = c2.ShotDistance;
      c1.ShowWeaponDuration = c2.ShowWeaponDuration;
      c1.SlowEffectDuration = c2.SlowEffectDuration;
      c1.SlowEffectEnabled = c2.SlowEffectEnabled;
      c1.SlowEffectValue = c2.SlowEffectValue;
    }
    void CopyWeaponUnholstering(WeaponUnholstering c1, WeaponUnholstering c2) {
      c1.FinishTime = c2.FinishTime;
    }
    /// <summary>
    /// CopyIds runs first so that this set's table holds the source's ids before any values are
    /// copied. The loop then pairs values by position, which relies on both ComponentValues
    /// enumerating in the same order and count once CopyIds is done.
    /// </summary>
    void CopyActiveCharacterModifier(TableSet ts2) {
      ActiveCharacterModifier.CopyIds(ts2.ActiveCharacterModifier);
      // The using block disposes this table's enumerator when the foreach over the source ends.
      using (var t1 = ActiveCharacterModifier.ComponentValues.GetEnumerator())
      foreach (var t2 in ts2.ActiveCharacterModifier.ComponentValues) {
        // MoveNext is called before Current is read on each pass. For example, with three source
        // values, this enumerator moves to its first, second and third value in turn, matching the
        // source's.
        t1.MoveNext();
        CopyActiveCharacterModifier(t1.Current, t2);
      }
    }
    void CopyActiveWeaponModifier(TableSet ts2) {
      // Same id-then-values sequence as the character-modifier table.
      ActiveWeaponModifier.CopyIds(ts2.ActiveWeaponModifier);
      using (var t1 = ActiveWeaponModifier.ComponentValues.GetEnumerator())
      foreach (var t2 in ts2.ActiveWeaponModifier.ComponentValues) {
        t1.MoveNext();
        CopyActiveWeaponModifier(t1.Current, t2);
      }
    }
    void CopyAiBattleData(TableSet ts2) {
      // CopyIds first, then a positional walk that copies each AiBattleData value.
      AiBattleData.CopyIds(ts2.AiBattleData);
      using (var t1 = AiBattleData.ComponentValues.GetEnumerator())
      foreach (var t2 in ts2.AiBattleData.ComponentValues) {
        t1.MoveNext();
        CopyAiBattleData(t1.Current, t2);
      }
    }
    void CopyAimable(TableSet ts2) {
      // Aimable components carry no fields, so CopyIds alone brings this table in line with the
      // source and no value loop runs.
      Aimable.CopyIds(ts2.Aimable);
    }
    void CopyAiming(TableSet ts2) {
      // CopyIds first, then Aiming values are copied pair by pair in enumeration order.
      Aiming.CopyIds(ts2.Aiming);
      using (var t1 = Aiming.ComponentValues.GetEnumerator())
      foreach (var t2 in ts2.Aiming.ComponentValues) {
        t1.MoveNext();
        CopyAiming(t1.Current, t2);
      }
    }
    void CopyAmmoPowerUp(TableSet ts2) {
      // Same positional walk, applied to AmmoPowerUp values after the ids are synced.
      AmmoPowerUp.CopyIds(ts2.AmmoPowerUp);
      using (var t1 = AmmoPowerUp.ComponentValues.GetEnumerator())
      foreach (var t2 in ts2.AmmoPowerUp.ComponentValues) {
        t1.MoveNext();
        CopyAmmoPowerUp(t1.Current, t2);
      }
    }
    void CopyAmmoToAdd(TableSet ts2) {
      // Same sequence for AmmoToAdd: ids first, then AmmoCount for each value in order.
      AmmoToAdd.CopyIds(ts2.AmmoToAdd);
      using (var t1 = AmmoToAdd.ComponentValues.GetEnumerator())
      foreach (var t2 in ts2.AmmoToAdd.ComponentValues) {
        t1.MoveNext();
        CopyAmmoToAdd(t1.Current, t2);
      }
    }
  }
}
