/*
 * Groups the world's component storage as one public Table field per component type, 107 in all,
 * alongside a private entity counter, a readonly Pools reference and a constant bit width. Each
 * table field is named after the component type it stores, except the two dynamic collider tables.
 * The table fields are public and not readonly, so any code holding a TableSet can read them or
 * replace them outright, while _pools cannot be reassigned once construction finishes.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState
{
   public sealed partial class TableSet
   {
      /// <summary>
      /// Table fields are sorted alphabetically by field name, ignoring case (AssistByKilling,
      /// AssistedAimingUser, AssistTracking), which keeps any table findable by its name.
      /// </summary>
      public Table<ActiveCharacterModifier> ActiveCharacterModifier;
      public Table<ActiveWeaponModifier> ActiveWeaponModifier;
      public Table<AiBattleData> AiBattleData;
      public Table<Aimable> Aimable;
      public Table<Aiming> Aiming;
      public Table<AmmoPowerUp> AmmoPowerUp;
      public Table<AmmoToAdd> AmmoToAdd;
      public Table<AssistByKilling> AssistByKilling;
      public Table<AssistedAimingUser> AssistedAimingUser;
      public Table<AssistTracking> AssistTracking;
      public Table<Avatar> Avatar;
      public Table<BarrierShield> BarrierShield;
      public Table<Beacon> Beacon;
      public Table<BeaconInvader> BeaconInvader;
      public Table<Bot> Bot;
      public Table<ChangeWeapon> ChangeWeapon;
      public Table<CharacterRotation> CharacterRotation;
      public Table<CharacterStats> CharacterStats;
      public Table<ClientWeaponChargeProgress> ClientWeaponChargeProgress;
      public Table<CurrentTarget> CurrentTarget;
      public Table<CurrentWeapon> CurrentWeapon;
      public Table<Damage> Damage;
      public Table<DamageAiInfo> DamageAiInfo;
      public Table<DamageMarker> DamageMarker;
      public Table<DamageNumber> DamageNumber;
      public Table<DeleteActiveModifiers> DeleteActiveModifiers;
      public Table<DestroyAmmoPowerUp> DestroyAmmoPowerUp;
      public Table<DestroyCharacter> DestroyCharacter;
      public Table<DestroyExplosiveBarrel> DestroyExplosiveBarrel;
      /// <summary>
      /// These two fields break the naming pattern: the field names carry a Dynamic prefix while
      /// the stored types are BoxCollider and CircleCollider, so a search for the field named after
      /// the type finds nothing.
      /// </summary>
      public Table<BoxCollider> DynamicBoxCollider;
      public Table<CircleCollider> DynamicCircleCollider;
      public Table<ExplosiveBarrel> ExplosiveBarrel;
      public Table<ExtinguishBurning> ExtinguishBurning;
      public Table<FloatingMessage> FloatingMessage;
      public Table<GameplayEvent> GameplayEvent;
      public Table<Ghost> Ghost;
      public Table<GhostAbilityLock> GhostAbilityLock;
      public Table<Grenade> Grenade;
      public Table<GrenadeCollision> GrenadeCollision;
      public Table<GrenadeCooldown> GrenadeCooldown;
      public Table<GrenadeExplosing> GrenadeExplosing;
      public Table<GrenadeExplosingTimer> GrenadeExplosingTimer;
      public Table<GrenadeInHand> GrenadeInHand;
      public Table<GrenadeMovement> GrenadeMovement;
      public Table<GrenadeStats> GrenadeStats;
      public Table<Heal> Heal;
      public Table<Healable> Healable;
      public Table<Healer> Healer;
      public Table<HealingPool> HealingPool;
      public Table<Health> Health;
      public Table<HostilityGroup> HostilityGroup;
      public Table<InsideInSteam> InsideInSteam;
      public Table<Invincibility> Invincibility;
      public Table<Invisible> Invisible;
      public Table<Kill> Kill;
      public Table<LastDamageDirection> LastDamageDirection;
      public Table<LineOfSight> LineOfSight;
      public Table<MatchResult> MatchResult;
      public Table<Movement> Movement;
      public Table<MovementExact> MovementExact;
      public Table<PhysicsDynamicBody> PhysicsDynamicBody;
      public Table<Pickuper> Pickuper;
      /// <summary>
      /// In a field declaration the type argument is looked up as a type only, so Random here names
      /// the component type and not this field of the same name; the same holds for every table
      /// declared as Table&lt;X&gt; X.
      /// </summary>
      public Table<Random> Random;
      public Table<Regeneration> Regeneration;
      public Table<RequestAvatarSpawn> RequestAvatarSpawn;
      public Table<RequestSpawnAmmoPowerUp> RequestSpawnAmmoPowerUp;
      public Table<RequestSpawnBarrel> RequestSpawnBarrel;
      public Table<Score> Score;
      public Table<SelectedWeaponSlot> SelectedWeaponSlot;
      public Table<SelectingTarget> SelectingTarget;
      public Table<Shield> Shield;
      public Table<ShieldRegenerationEvent> ShieldRegenerationEvent;
      public Table<ShootRequest> ShootRequest;
      public Table<Shot> Shot;
      public Table<ShotDamage> ShotDamage;
      public Table<ShotDamageAfflicted> ShotDamageAfflicted;
      public Table<ShotTarget> ShotTarget;
      public Table<SpawnAvatar> SpawnAvatar;
      public Table<SpawnInZone> SpawnInZone;
      public Table<StaticBurningEffect> StaticBurningEffect;
      public Table<StaticSlowingEffect> StaticSlowingEffect;
      public Table<ThrowingGrenade> ThrowingGrenade;
      public Table<ThrowingGrenadeRequest> ThrowingGrenadeRequest;
      public Table<TimerBurningEffect> TimerBurningEffect;
      public Table<TimerSlowingEffect> TimerSlowingEffect;
      public Table<Transform> Transform;
      public Table<TransformExact> TransformExact;
      public Table<Weapon> Weapon;
      public Table<WeaponAmmo> WeaponAmmo;
      public Table<WeaponCustomisation> WeaponCustomisation;
      public Table<WeaponDamageChanging> WeaponDamageChanging;
      public Table<WeaponDamageCharge> WeaponDamageCharge;
      public Table<WeaponDamageReduction> WeaponDamageReduction;
      public Table<WeaponFloatingDamage> WeaponFloatingDamage;
      public Table<WeaponGetReady> WeaponGetReady;
      public Table<WeaponHolstered> WeaponHolstered;
      public Table<WeaponHolstering> WeaponHolstering;
      public Table<WeaponLowered> WeaponLowered;
      public Table<WeaponLowering> WeaponLowering;
      public Table<WeaponPowershot> WeaponPowershot;
      public Table<WeaponReady> WeaponReady;
      public Table<WeaponReloading> WeaponReloading;
      public Table<WeaponRising> WeaponRising;
      public Table<WeaponShooting> WeaponShooting;
      public Table<WeaponShotLastBullet> WeaponShotLastBullet;
      public Table<WeaponStats> WeaponStats;
      public Table<WeaponUnholstering> WeaponUnholstering;

      /// <summary>
      /// A mutable int with no initializer, so it starts at zero in every new TableSet.
      /// </summary>
      private int _entityCount;

      /// <summary>
      /// readonly allows assignment only in a constructor or field initializer, so a TableSet keeps
      /// the same Pools instance for its whole life, though that object's own state can still
      /// change.
      /// </summary>
      private readonly Pools _pools;

      /// <summary>
      /// A const is fixed at compile time and copied into each piece of code that reads it, so
      /// changing it takes a rebuild of that code; ten bits hold 1024 distinct values, 0 through
      /// 1023.
      /// </summary>
      const int EntityCountBits = 10;
   }
}
