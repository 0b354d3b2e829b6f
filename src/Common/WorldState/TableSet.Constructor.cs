/*
 * Builds the component storage for one world state by wrapping pools that come from the caller.
 * The constructor stores the supplied Pools and then, for each component type, passes that type's
 * pool and its three enumerators (key-value, id and component) to a new Table<T>, assigned to a
 * property named after the component. Every table is built from _pools alone, so the objects
 * behind the tables are whatever the Pools instance holds. The tables have no dependency on one
 * another, so their order here does not matter; only the assignment of _pools has to come first.
 * Next to the tables, the class keeps a public id counter starting at 1 and two 2000-slot arrays
 * for entity ids and Entity values, created with each instance.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState {
  public sealed partial class TableSet {
    /// <summary>
    /// A public, mutable field that starts at 1, so a fresh TableSet does not begin at the uint
    /// default of 0. It is a plain field with no guard, so any code holding the TableSet can read
    /// or overwrite it.
    /// </summary>
    public uint NextId = 1;

    /// <summary>
    /// The field initializer fixes the length at 2000, and it runs before the constructor body. The
    /// constructor neither resizes nor fills this array, so every slot holds 0 until something
    /// writes to it.
    /// </summary>
    uint[] _entityIds = new uint[2000];
    /// <summary>
    /// Same length as _entityIds, so an index that is valid in one is valid in the other. Slots
    /// start as default(Entity), and like _entityIds the array is created fresh for each TableSet
    /// rather than taken from pools.
    /// </summary>
    Entity[] _entityData = new Entity[2000];

    /// <summary>
    /// Takes all table storage from the caller and only wraps it. Example: for Health it reads
    /// _pools.Health, _pools.HealthKeyValEnumerator, _pools.HealthIdEnumerator and
    /// _pools.HealthComponentEnumerator, and passes them in that order to new Table&lt;Health&gt;,
    /// whose result goes into the Health property.
    /// </summary>
    public TableSet(TableSet.Pools pools) {
      // This must come before the table assignments, because each of them reads through the _pools
      // field rather than the pools parameter. If this line moved lower, those reads would see the
      // field's unset value instead of the argument.
      _pools = pools;
        // Each line follows one pattern: the property named after a component receives a Table of
        // that component, built from the four Pools members that share its name as a prefix. They
        // are passed as pool, key-value enumerator, id enumerator and component enumerator, in
        // that order. Adding a component therefore takes those four Pools members plus one line
        // here with the same argument order.
        this.ActiveCharacterModifier = new Table<ActiveCharacterModifier>(_pools.ActiveCharacterModifier, _pools.ActiveCharacterModifierKeyValEnumerator, _pools.ActiveCharacterModifierIdEnumerator, _pools.ActiveCharacterModifierComponentEnumerator);
        // None of these assignments touches NextId, _entityIds or _entityData, so after the
        // constructor returns those still hold their initializer values.
        this.ActiveWeaponModifier = new Table<ActiveWeaponModifier>(_pools.ActiveWeaponModifier, _pools.ActiveWeaponModifierKeyValEnumerator, _pools.ActiveWeaponModifierIdEnumerator, _pools.ActiveWeaponModifierComponentEnumerator);
        this.AiBattleData = new Table<AiBattleData>(_pools.AiBattleData, _pools.AiBattleDataKeyValEnumerator, _pools.AiBattleDataIdEnumerator, _pools.AiBattleDataComponentEnumerator);
        this.Aimable = new Table<Aimable>(_pools.Aimable, _pools.AimableKeyValEnumerator, _pools.AimableIdEnumerator, _pools.AimableComponentEnumerator);
        this.Aiming = new Table<Aiming>(_pools.Aiming, _pools.AimingKeyValEnumerator, _pools.AimingIdEnumerator, _pools.AimingComponentEnumerator);
        this.AmmoPowerUp = new Table<AmmoPowerUp>(_pools.AmmoPowerUp, _pools.AmmoPowerUpKeyValEnumerator, _pools.AmmoPowerUpIdEnumerator, _pools.AmmoPowerUpComponentEnumerator);
        this.AmmoToAdd = new Table<AmmoToAdd>(_pools.AmmoToAdd, _pools.AmmoToAddKeyValEnumerator, _pools.AmmoToAddIdEnumerator, _pools.AmmoToAddComponentEnumerator);
        this.AssistByKilling = new Table<AssistByKilling>(_pools.AssistByKilling, _pools.AssistByKillingKeyValEnumerator, _pools.AssistByKillingIdEnumerator, _pools.AssistByKillingComponentEnumerator);
        this.AssistedAimingUser = new Table<AssistedAimingUser>(_pools.AssistedAimingUser, _pools.AssistedAimingUserKeyValEnumerator, _pools.AssistedAimingUserIdEnumerator, _pools.AssistedAimingUserComponentEnumerator);
        this.AssistTracking = new Table<AssistTracking>(_pools.AssistTracking, _pools.AssistTrackingKeyValEnumerator, _pools.AssistTrackingIdEnumerator, _pools.AssistTrackingComponentEnumerator);
        this.Avatar = new Table<Avatar>(_pools.Avatar, _pools.AvatarKeyValEnumerator, _pools.AvatarIdEnumerator, _pools.AvatarComponentEnumerator);
        this.BarrierShield = new Table<BarrierShield>(_pools.BarrierShield, _pools.BarrierShieldKeyValEnumerator, _pools.BarrierShieldIdEnumerator, _pools.BarrierShieldComponentEnumerator);
        this.Beacon = new Table<Beacon>(_pools.Beacon, _pools.BeaconKeyValEnumerator, _pools.BeaconIdEnumerator, _pools.BeaconComponentEnumerator);
        this.BeaconInvader = new Table<BeaconInvader>(_pools.BeaconInvader, _pools.BeaconInvaderKeyValEnumerator, _pools.BeaconInvaderIdEnumerator, _pools.BeaconInvaderComponentEnumerator);
        this.Bot = new Table<Bot>(_pools.Bot, _pools.BotKeyValEnumerator, _pools.BotIdEnumerator, _pools.BotComponentEnumerator);
        this.ChangeWeapon = new Table<ChangeWeapon>(_pools.ChangeWeapon, _pools.ChangeWeaponKeyValEnumerator, _pools.ChangeWeaponIdEnumerator, _pools.ChangeWeaponComponentEnumerator);
        this.CharacterRotation = new Table<CharacterRotation>(_pools.CharacterRotation, _pools.CharacterRotationKeyValEnumerator, _pools.CharacterRotationIdEnumerator, _pools.CharacterRotationComponentEnumerator);
        this.CharacterStats = new Table<CharacterStats>(_pools.CharacterStats, _pools.CharacterStatsKeyValEnumerator, _pools.CharacterStatsIdEnumerator, _pools.CharacterStatsComponentEnumerator);
        this.ClientWeaponChargeProgress = new Table<ClientWeaponChargeProgress>(_pools.ClientWeaponChargeProgress, _pools.ClientWeaponChargeProgressKeyValEnumerator, _pools.ClientWeaponChargeProgressIdEnumerator, _pools.ClientWeaponChargeProgressComponentEnumerator);
        this.CurrentTarget = new Table<CurrentTarget>(_pools.CurrentTarget, _pools.CurrentTargetKeyValEnumerator, _pools.CurrentTargetIdEnumerator, _pools.CurrentTargetComponentEnumerator);
        this.CurrentWeapon = new Table<CurrentWeapon>(_pools.CurrentWeapon, _pools.CurrentWeaponKeyValEnumerator, _pools.CurrentWeaponIdEnumerator, _pools.CurrentWeaponComponentEnumerator);
        // Damage and the Damage-prefixed components after it each get their own Table. Each one
        // receives only the Pools members that carry its own name.
        this.Damage = new Table<Damage>(_pools.Damage, _pools.DamageKeyValEnumerator, _pools.DamageIdEnumerator, _pools.DamageComponentEnumerator);
        this.DamageAiInfo = new Table<DamageAiInfo>(_pools.DamageAiInfo, _pools.DamageAiInfoKeyValEnumerator, _pools.DamageAiInfoIdEnumerator, _pools.DamageAiInfoComponentEnumerator);
        this.DamageMarker = new Table<DamageMarker>(_pools.DamageMarker, _pools.DamageMarkerKeyValEnumerator, _pools.DamageMarkerIdEnumerator, _pools.DamageMarkerComponentEnumerator);
        this.DamageNumber = new Table<DamageNumber>(_pools.DamageNumber, _pools.DamageNumberKeyValEnumerator, _pools.DamageNumberIdEnumerator, _pools.DamageNumberComponentEnumerator);
        this.DeleteActiveModifiers = new Table<DeleteActiveModifiers>(_pools.DeleteActiveModifiers, _pools.DeleteActiveModifiersKeyValEnumerator, _pools.DeleteActiveModifiersIdEnumerator, _pools.DeleteActiveModifiersComponentEnumerator);
        this.DestroyAmmoPowerUp = new Table<DestroyAmmoPowerUp>(_pools.DestroyAmmoPowerUp, _pools.DestroyAmmoPowerUpKeyValEnumerator, _pools.DestroyAmmoPowerUpIdEnumerator, _pools.DestroyAmmoPowerUpComponentEnumerator);
        this.DestroyCharacter = new Table<DestroyCharacter>(_pools.DestroyCharacter, _pools.DestroyCharacterKeyValEnumerator, _pools.DestroyCharacterIdEnumerator, _pools.DestroyCharacterComponentEnumerator);
        this.DestroyExplosiveBarrel = new Table<DestroyExplosiveBarrel>(_pools.DestroyExplosiveBarrel, _pools.DestroyExplosiveBarrelKeyValEnumerator, _pools.DestroyExplosiveBarrelIdEnumerator, _pools.DestroyExplosiveBarrelComponentEnumerator);
        // Unlike the lines around it, the property name does not match the component type:
        // DynamicBoxCollider is a Table<BoxCollider> built from the BoxCollider pool and
        // enumerators. Leaving out this. is only a difference in style; the line still assigns the
        // instance property.
        DynamicBoxCollider = new Table<BoxCollider>(_pools.BoxCollider, _pools.BoxColliderKeyValEnumerator, _pools.BoxColliderIdEnumerator, _pools.BoxColliderComponentEnumerator);
        // The same mismatch as the line above: DynamicCircleCollider is a Table<CircleCollider>
        // built from the CircleCollider members of Pools. Code that wants the CircleCollider table
        // has to use this property name.
        DynamicCircleCollider = new Table<CircleCollider>(_pools.CircleCollider, _pools.CircleColliderKeyValEnumerator, _pools.CircleColliderIdEnumerator, _pools.CircleColliderComponentEnumerator);
        this.ExplosiveBarrel = new Table<ExplosiveBarrel>(_pools.ExplosiveBarrel, _pools.ExplosiveBarrelKeyValEnumerator, _pools.ExplosiveBarrelIdEnumerator, _pools.ExplosiveBarrelComponentEnumerator);
        this.ExtinguishBurning = new Table<ExtinguishBurning>(_pools.ExtinguishBurning, _pools.ExtinguishBurningKeyValEnumerator, _pools.ExtinguishBurningIdEnumerator, _pools.ExtinguishBurningComponentEnumerator);
        this.FloatingMessage = new Table<FloatingMessage>(_pools.FloatingMessage, _pools.FloatingMessageKeyValEnumerator, _pools.FloatingMessageIdEnumerator, _pools.FloatingMessageComponentEnumerator);
        this.GameplayEvent = new Table<GameplayEvent>(_pools.GameplayEvent, _pools.GameplayEventKeyValEnumerator, _pools.GameplayEventIdEnumerator, _pools.GameplayEventComponentEnumerator);
        this.Ghost = new Table<Ghost>(_pools.Ghost, _pools.GhostKeyValEnumerator, _pools.GhostIdEnumerator, _pools.GhostComponentEnumerator);
        this.GhostAbilityLock = new Table<GhostAbilityLock>(_pools.GhostAbilityLock, _pools.GhostAbilityLockKeyValEnumerator, _pools.GhostAbilityLockIdEnumerator, _pools.GhostAbilityLockComponentEnumerator);
        // The lines are sorted by property name, including the two collider tables above, which
        // sit under D. The Grenade group is no exception, and because assignment order has no
        // effect, the sorting only makes entries easy to find.
        this.Grenade = new Table<Grenade>(_pools.Grenade, _pools.GrenadeKeyValEnumerator, _pools.GrenadeIdEnumerator, _pools.GrenadeComponentEnumerator);
        this.GrenadeCollision = new Table<GrenadeCollision>(_pools.GrenadeCollision, _pools.GrenadeCollisionKeyValEnumerator, _pools.GrenadeCollisionIdEnumerator, _pools.GrenadeCollisionComponentEnumerator);
        this.GrenadeCooldown = new Table<GrenadeCooldown>(_pools.GrenadeCooldown, _pools.GrenadeCooldownKeyValEnumerator, _pools.GrenadeCooldownIdEnumerator, _pools.GrenadeCooldownComponentEnumerator);
        this.GrenadeExplosing = new Table<GrenadeExplosing>(_pools.GrenadeExplosing, _pools.GrenadeExplosingKeyValEnumerator, _pools.GrenadeExplosingIdEnumerator, _pools.GrenadeExplosingComponentEnumerator);
        this.GrenadeExplosingTimer = new Table<GrenadeExplosingTimer>(_pools.GrenadeExplosingTimer, _pools.GrenadeExplosingTimerKeyValEnumerator, _pools.GrenadeExplosingTimerIdEnumerator, _pools.GrenadeExplosingTimerComponentEnumerator);
        this.GrenadeInHand = new Table<GrenadeInHand>(_pools.GrenadeInHand, _pools.GrenadeInHandKeyValEnumerator, _pools.GrenadeInHandIdEnumerator, _pools.GrenadeInHandComponentEnumerator);
        this.GrenadeMovement = new Table<GrenadeMovement>(_pools.GrenadeMovement, _pools.GrenadeMovementKeyValEnumerator, _pools.GrenadeMovementIdEnumerator, _pools.GrenadeMovementComponentEnumerator);
        this.GrenadeStats = new Table<GrenadeStats>(_pools.GrenadeStats, _pools.GrenadeStatsKeyValEnumerator, _pools.GrenadeStatsIdEnumerator, _pools.GrenadeStatsComponentEnumerator);
        this.Heal = new Table<Heal>(_pools.Heal, _pools.HealKeyValEnumerator, _pools.HealIdEnumerator, _pools.HealComponentEnumerator);
        this.Healable = new Table<Healable>(_pools.Healable, _pools.HealableKeyValEnumerator, _pools.HealableIdEnumerator, _pools.HealableComponentEnumerator);
        this.Healer = new Table<Healer>(_pools.Healer, _pools.HealerKeyValEnumerator, _pools.HealerIdEnumerator, _pools.HealerComponentEnumerator);
        this.HealingPool = new Table<HealingPool>(_pools.HealingPool, _pools.HealingPoolKeyValEnumerator, _pools.HealingPoolIdEnumerator, _pools.HealingPoolComponentEnumerator);
        this.Health = new Table<Health>(_pools.Health, _pools.HealthKeyValEnumerator, _pools.HealthIdEnumerator, _pools.HealthComponentEnumerator);
        this.HostilityGroup = new Table<HostilityGroup>(_pools.HostilityGroup, _pools.HostilityGroupKeyValEnumerator, _pools.HostilityGroupIdEnumerator, _pools.HostilityGroupComponentEnumerator);
        this.InsideInSteam = new Table<InsideInSteam>(_pools.InsideInSteam, _pools.InsideInSteamKeyValEnumerator, _pools.InsideInSteamIdEnumerator, _pools.InsideInSteamComponentEnumerator);
        this.Invincibility = new Table<Invincibility>(_pools.Invincibility, _pools.InvincibilityKeyValEnumerator, _pools.InvincibilityIdEnumerator, _pools.InvincibilityComponentEnumerator);
        this.Invisible = new Table<Invisible>(_pools.Invisible, _pools.InvisibleKeyValEnumerator, _pools.InvisibleIdEnumerator, _pools.InvisibleComponentEnumerator);
        this.Kill = new Table<Kill>(_pools.Kill, _pools.KillKeyValEnumerator, _pools.KillIdEnumerator, _pools.KillComponentEnumerator);
        this.LastDamageDirection = new Table<LastDamageDirection>(_pools.LastDamageDirection, _pools.LastDamageDirectionKeyValEnumerator, _pools.LastDamageDirectionIdEnumerator, _pools.LastDamageDirectionComponentEnumerator);
        this.LineOfSight = new Table<LineOfSight>(_pools.LineOfSight, _pools.LineOfSightKeyValEnumerator, _pools.LineOfSightIdEnumerator, _pools.LineOfSightComponentEnumerator);
        this.MatchResult = new Table<MatchResult>(_pools.MatchResult, _pools.MatchResultKeyValEnumerator, _pools.MatchResultIdEnumerator, _pools.MatchResultComponentEnumerator);
        this.Movement = new Table<Movement>(_pools.Movement, _pools.MovementKeyValEnumerator, _pools.MovementIdEnumerator, _pools.MovementComponentEnumerator);
        // Movement and MovementExact get separate tables built from separate Pools members.
        // Nothing in this constructor links a row in one to a row in the other, and the same holds
        // for Transform and TransformExact further down.
        this.MovementExact = new Table<MovementExact>(_pools.MovementExact, _pools.MovementExactKeyValEnumerator, _pools.MovementExactIdEnumerator, _pools.MovementExactComponentEnumerator);
        this.PhysicsDynamicBody = new Table<PhysicsDynamicBody>(_pools.PhysicsDynamicBody, _pools.PhysicsDynamicBodyKeyValEnumerator, _pools.PhysicsDynamicBodyIdEnumerator, _pools.PhysicsDynamicBodyComponentEnumerator);
        this.Pickuper = new Table<Pickuper>(_pools.Pickuper, _pools.PickuperKeyValEnumerator, _pools.PickuperIdEnumerator, _pools.PickuperComponentEnumerator);
        // Here the property and the component type share the name Random. Where a type is
        // expected, as in Table<Random>, the name means the component type, while this.Random is
        // the table property.
        this.Random = new Table<Random>(_pools.Random, _pools.RandomKeyValEnumerator, _pools.RandomIdEnumerator, _pools.RandomComponentEnumerator);
        this.Regeneration = new Table<Regeneration>(_pools.Regeneration, _pools.RegenerationKeyValEnumerator, _pools.RegenerationIdEnumerator, _pools.RegenerationComponentEnumerator);
        // Request- and Spawn-named components such as this one get ordinary tables like every
        // other entry. The constructor treats every component the same way, whatever role its name
        // suggests.
        this.RequestAvatarSpawn = new Table<RequestAvatarSpawn>(_pools.RequestAvatarSpawn, _pools.RequestAvatarSpawnKeyValEnumerator, _pools.RequestAvatarSpawnIdEnumerator, _pools.RequestAvatarSpawnComponentEnumerator);
        this.RequestSpawnAmmoPowerUp = new Table<RequestSpawnAmmoPowerUp>(_pools.RequestSpawnAmmoPowerUp, _pools.RequestSpawnAmmoPowerUpKeyValEnumerator, _pools.RequestSpawnAmmoPowerUpIdEnumerator, _pools.RequestSpawnAmmoPowerUpComponentEnumerator);
        this.RequestSpawnBarrel = new Table<RequestSpawnBarrel>(_pools.RequestSpawnBarrel, _pools.RequestSpawnBarrelKeyValEnumerator, _pools.RequestSpawnBarrelIdEnumerator, _pools.RequestSpawnBarrelComponentEnumerator);
        this.Score = new Table<Score>(_pools.Score, _pools.ScoreKeyValEnumerator, _pools.ScoreIdEnumerator, _pools.ScoreComponentEnumerator);
        this.SelectedWeaponSlot = new Table<SelectedWeaponSlot>(_pools.SelectedWeaponSlot, _pools.SelectedWeaponSlotKeyValEnumerator, _pools.SelectedWeaponSlotIdEnumerator, _pools.SelectedWeaponSlotComponentEnumerator);
        this.SelectingTarget = new Table<SelectingTarget>(_pools.SelectingTarget, _pools.SelectingTargetKeyValEnumerator, _pools.SelectingTargetIdEnumerator, _pools.SelectingTargetComponentEnumerator);
        this.Shield = new Table<Shield>(_pools.Shield, _pools.ShieldKeyValEnumerator, _pools.ShieldIdEnumerator, _pools.ShieldComponentEnumerator);
        this.ShieldRegenerationEvent = new Table<ShieldRegenerationEvent>(_pools.ShieldRegenerationEvent, _pools.ShieldRegenerationEventKeyValEnumerator, _pools.ShieldRegenerationEventIdEnumerator, _pools.ShieldRegenerationEventComponentEnumerator);
        this.ShootRequest = new Table<ShootRequest>(_pools.ShootRequest, _pools.ShootRequestKeyValEnumerator, _pools.ShootRequestIdEnumerator, _pools.ShootRequestComponentEnumerator);
        this.Shot = new Table<Shot>(_pools.Shot, _pools.ShotKeyValEnumerator, _pools.ShotIdEnumerator, _pools.ShotComponentEnumerator);
        this.ShotDamage = new Table<ShotDamage>(_pools.ShotDamage, _pools.ShotDamageKeyValEnumerator, _pools.ShotDamageIdEnumerator, _pools.ShotDamageComponentEnumerator);
        this.ShotDamageAfflicted = new Table<ShotDamageAfflicted>(_pools.ShotDamageAfflicted, _pools.ShotDamageAfflictedKeyValEnumerator, _pools.ShotDamageAfflictedIdEnumerator, _pools.ShotDamageAfflictedComponentEnumerator);
        this.ShotTarget = new Table<ShotTarget>(_pools.ShotTarget, _pools.ShotTargetKeyValEnumerator, _pools.ShotTargetIdEnumerator, _pools.ShotTargetComponentEnumerator);
        this.SpawnAvatar = new Table<SpawnAvatar>(_pools.SpawnAvatar, _pools.SpawnAvatarKeyValEnumerator, _pools.SpawnAvatarIdEnumerator, _pools.SpawnAvatarComponentEnumerator);
        this.SpawnInZone = new Table<SpawnInZone>(_pools.SpawnInZone, _pools.SpawnInZoneKeyValEnumerator, _pools.SpawnInZoneIdEnumerator, _pools.SpawnInZoneComponentEnumerator);
        this.StaticBurningEffect = new Table<StaticBurningEffect>(_pools.StaticBurningEffect, _pools.StaticBurningEffectKeyValEnumerator, _pools.StaticBurningEffectIdEnumerator, _pools.StaticBurningEffectComponentEnumerator);
        this.StaticSlowingEffect = new Table<StaticSlowingEffect>(_pools.StaticSlowingEffect, _pools.StaticSlowingEffectKeyValEnumerator, _pools.StaticSlowingEffectIdEnumerator, _pools.StaticSlowingEffectComponentEnumerator);
        this.ThrowingGrenade = new Table<ThrowingGrenade>(_pools.ThrowingGrenade, _pools.ThrowingGrenadeKeyValEnumerator, _pools.ThrowingGrenadeIdEnumerator, _pools.ThrowingGrenadeComponentEnumerator);
        this.ThrowingGrenadeRequest = new Table<ThrowingGrenadeRequest>(_pools.ThrowingGrenadeRequest, _pools.ThrowingGrenadeRequestKeyValEnumerator, _pools.ThrowingGrenadeRequestIdEnumerator, _pools.ThrowingGrenadeRequestComponentEnumerator);
        this.TimerBurningEffect = new Table<TimerBurningEffect>(_pools.TimerBurningEffect, _pools.TimerBurningEffectKeyValEnumerator, _pools.TimerBurningEffectIdEnumerator, _pools.TimerBurningEffectComponentEnumerator);
        this.TimerSlowingEffect = new Table<TimerSlowingEffect>(_pools.TimerSlowingEffect, _pools.TimerSlowingEffectKeyValEnumerator, _pools.TimerSlowingEffectIdEnumerator, _pools.TimerSlowingEffectComponentEnumerator);
        this.Transform = new Table<Transform>(_pools.Transform, _pools.TransformKeyValEnumerator, _pools.TransformIdEnumerator, _pools.TransformComponentEnumerator);
        this.TransformExact = new Table<TransformExact>(_pools.TransformExact, _pools.TransformExactKeyValEnumerator, _pools.TransformExactIdEnumerator, _pools.TransformExactComponentEnumerator);
        // From here on, the Weapon-prefixed tables are created independently, including pairs such
        // as WeaponLowered and WeaponLowering or WeaponHolstered and WeaponHolstering. This
        // constructor sets up no relation between them, so no rule about which of them an entity
        // may hold at the same time is enforced here.
        this.Weapon = new Table<Weapon>(_pools.Weapon, _pools.WeaponKeyValEnumerator, _pools.WeaponIdEnumerator, _pools.WeaponComponentEnumerator);
        this.WeaponAmmo = new Table<WeaponAmmo>(_pools.WeaponAmmo, _pools.WeaponAmmoKeyValEnumerator, _pools.WeaponAmmoIdEnumerator, _pools.WeaponAmmoComponentEnumerator);
        this.WeaponCustomisation = new Table<WeaponCustomisation>(_pools.WeaponCustomisation, _pools.WeaponCustomisationKeyValEnumerator, _pools.WeaponCustomisationIdEnumerator, _pools.WeaponCustomisationComponentEnumerator);
        this.WeaponDamageChanging = new Table<WeaponDamageChanging>(_pools.WeaponDamageChanging, _pools.WeaponDamageChangingKeyValEnumerator, _pools.WeaponDamageChangingIdEnumerator, _pools.WeaponDamageChangingComponentEnumerator);
        this.WeaponDamageCharge = new Table<WeaponDamageCharge>(_pools.WeaponDamageCharge, _pools.WeaponDamageChargeKeyValEnumerator, _pools.WeaponDamageChargeIdEnumerator, _pools.WeaponDamageChargeComponentEnumerator);
        this.WeaponDamageReduction = new Table<WeaponDamageReduction>(_pools.WeaponDamageReduction, _pools.WeaponDamageReductionKeyValEnumerator, _pools.WeaponDamageReductionIdEnumerator, _pools.WeaponDamageReductionComponentEnumerator);
        this.WeaponFloatingDamage = new Table<WeaponFloatingDamage>(_pools.WeaponFloatingDamage, _pools.WeaponFloatingDamageKeyValEnumerator, _pools.WeaponFloatingDamageIdEnumerator, _pools.WeaponFloatingDamageComponentEnumerator);
        this.WeaponGetReady = new Table<WeaponGetReady>(_pools.WeaponGetReady, _pools.WeaponGetReadyKeyValEnumerator, _pools.WeaponGetReadyIdEnumerator, _pools.WeaponGetReadyComponentEnumerator);
        this.WeaponHolstered = new Table<WeaponHolstered>(_pools.WeaponHolstered, _pools.WeaponHolsteredKeyValEnumerator, _pools.WeaponHolsteredIdEnumerator, _pools.WeaponHolsteredComponentEnumerator);
        this.WeaponHolstering = new Table<WeaponHolstering>(_pools.WeaponHolstering, _pools.WeaponHolsteringKeyValEnumerator, _pools.WeaponHolsteringIdEnumerator, _pools.WeaponHolsteringComponentEnumerator);
        this.WeaponLowered = new Table<WeaponLowered>(_pools.WeaponLowered, _pools.WeaponLoweredKeyValEnumerator, _pools.WeaponLoweredIdEnumerator, _pools.WeaponLoweredComponentEnumerator);
        this.WeaponLowering = new Table<WeaponLowering>(_pools.WeaponLowering, _pools.WeaponLoweringKeyValEnumerator, _pools.WeaponLoweringIdEnumerator, _pools.WeaponLoweringComponentEnumerator);
        this.WeaponPowershot = new Table<WeaponPowershot>(_pools.WeaponPowershot, _pools.WeaponPowershotKeyValEnumerator, _pools.WeaponPowershotIdEnumerator, _pools.WeaponPowershotComponentEnumerator);
        this.WeaponReady = new Table<WeaponReady>(_pools.WeaponReady, _pools.WeaponReadyKeyValEnumerator, _pools.WeaponReadyIdEnumerator, _pools.WeaponReadyComponentEnumerator);
        this.WeaponReloading = new Table<WeaponReloading>(_pools.WeaponReloading, _pools.WeaponReloadingKeyValEnumerator, _pools.WeaponReloadingIdEnumerator, _pools.WeaponReloadingComponentEnumerator);
        this.WeaponRising = new Table<WeaponRising>(_pools.WeaponRising, _pools.WeaponRisingKeyValEnumerator, _pools.WeaponRisingIdEnumerator, _pools.WeaponRisingComponentEnumerator);
        this.WeaponShooting = new Table<WeaponShooting>(_pools.WeaponShooting, _pools.WeaponShootingKeyValEnumerator, _pools.WeaponShootingIdEnumerator, _pools.WeaponShootingComponentEnumerator);
        this.WeaponShotLastBullet = new Table<WeaponShotLastBullet>(_pools.WeaponShotLastBullet, _pools.WeaponShotLastBulletKeyValEnumerator, _pools.WeaponShotLastBulletIdEnumerator, _pools.WeaponShotLastBulletComponentEnumerator);
        this.WeaponStats = new Table<WeaponStats>(_pools.WeaponStats, _pools.WeaponStatsKeyValEnumerator, _pools.WeaponStatsIdEnumerator, _pools.WeaponStatsComponentEnumerator);
        // This is the last assignment. Once it runs, every table property assigned in this
        // constructor refers to a Table created by this call; none is reused from another
        // TableSet, even when two TableSets are built from the same Pools.
        this.WeaponUnholstering = new Table<WeaponUnholstering>(_pools.WeaponUnholstering, _pools.WeaponUnholsteringKeyValEnumerator, _pools.WeaponUnholsteringIdEnumerator, _pools.WeaponUnholsteringComponentEnumerator);
    }
  }
}
