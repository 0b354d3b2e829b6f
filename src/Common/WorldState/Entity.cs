/*
 * Exposes one entity of a component-table world as a handle. An Entity holds only an Id and a
 * TableSet, and every member forwards to one table of that TableSet with Id as the key. The read
 * properties index the table with Id on each call and keep nothing in the Entity itself. AddX
 * calls the table's Insert with Id; the overloads that take arguments then assign each argument to
 * one field of the returned component before returning it. DelX calls Delete with Id. Both fields
 * must be set before any member is used, since every member reads them.
 */
namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// Sealed and without a constructor, so an Entity is made with an object initializer or by
    /// assigning the two public fields; new Entity() starts with Id 0 and TableSet at its default.
    /// The rows live in the tables and not here, so two Entity objects with the same Id and
    /// TableSet pass the same key to the same tables. Equals is not overridden, so those two
    /// objects still compare unequal by reference.
    /// </summary>
    public sealed class Entity
    {
        /// <summary>
        /// Key under which this entity's row is looked up, inserted and deleted in every table. It
        /// is a public mutable field, so reassigning it after components were added makes every
        /// later call use a different key, while the rows added under the old key stay in their
        /// tables untouched.
        /// </summary>
        public uint Id;
        /// <summary>
        /// Source of every table this class touches; each member dereferences it, so it has to be
        /// assigned before the first call. Replacing it sends all later reads and writes to the
        /// tables of the new set without moving any existing rows.
        /// </summary>
        public TableSet TableSet;



        #region Convenience access

        /// <summary>
        /// Each property in this region is a live lookup, TableSet.X[Id], run anew on every access.
        /// The class never checks first whether Id has a row in that table, so reading a component
        /// the entity lacks gives whatever the table's indexer does for an absent key. Callers that
        /// are unsure the component exists have to settle that before reading.
        /// </summary>
        public ActiveCharacterModifier ActiveCharacterModifier
        {
            get
            {
                return TableSet.ActiveCharacterModifier[Id];
            }
        }

        public ActiveWeaponModifier ActiveWeaponModifier
        {
            get
            {
                return TableSet.ActiveWeaponModifier[Id];
            }
        }

        public AiBattleData AiBattleData
        {
            get
            {
                return TableSet.AiBattleData[Id];
            }
        }

        public Aimable Aimable
        {
            get
            {
                return TableSet.Aimable[Id];
            }
        }

        public Aiming Aiming
        {
            get
            {
                return TableSet.Aiming[Id];
            }
        }

        public AmmoPowerUp AmmoPowerUp
        {
            get
            {
                return TableSet.AmmoPowerUp[Id];
            }
        }

        public AmmoToAdd AmmoToAdd
        {
            get
            {
                return TableSet.AmmoToAdd[Id];
            }
        }

        public AssistByKilling AssistByKilling
        {
            get
            {
                return TableSet.AssistByKilling[Id];
            }
        }

        public AssistedAimingUser AssistedAimingUser
        {
            get
            {
                return TableSet.AssistedAimingUser[Id];
            }
        }

        public AssistTracking AssistTracking
        {
            get
            {
                return TableSet.AssistTracking[Id];
            }
        }

        public Avatar Avatar
        {
            get
            {
                return TableSet.Avatar[Id];
            }
        }

        public BarrierShield BarrierShield
        {
            get
            {
                return TableSet.BarrierShield[Id];
            }
        }

        public Beacon Beacon
        {
            get
            {
                return TableSet.Beacon[Id];
            }
        }

        public BeaconInvader BeaconInvader
        {
            get
            {
                return TableSet.BeaconInvader[Id];
            }
        }

        public Bot Bot
        {
            get
            {
                return TableSet.Bot[Id];
            }
        }

        public ChangeWeapon ChangeWeapon
        {
            get
            {
                return TableSet.ChangeWeapon[Id];
            }
        }

        public CharacterRotation CharacterRotation
        {
            get
            {
                return TableSet.CharacterRotation[Id];
            }
        }

        public CharacterStats CharacterStats
        {
            get
            {
                return TableSet.CharacterStats[Id];
            }
        }

        public ClientWeaponChargeProgress ClientWeaponChargeProgress
        {
            get
            {
                return TableSet.ClientWeaponChargeProgress[Id];
            }
        }

        public CurrentTarget CurrentTarget
        {
            get
            {
                return TableSet.CurrentTarget[Id];
            }
        }

        public CurrentWeapon CurrentWeapon
        {
            get
            {
                return TableSet.CurrentWeapon[Id];
            }
        }

        public Damage Damage
        {
            get
            {
                return TableSet.Damage[Id];
            }
        }

        public DamageAiInfo DamageAiInfo
        {
            get
            {
                return TableSet.DamageAiInfo[Id];
            }
        }

        public DamageMarker DamageMarker
        {
            get
            {
                return TableSet.DamageMarker[Id];
            }
        }

        public DamageNumber DamageNumber
        {
            get
            {
                return TableSet.DamageNumber[Id];
            }
        }

        public DeleteActiveModifiers DeleteActiveModifiers
        {
            get
            {
                return TableSet.DeleteActiveModifiers[Id];
            }
        }

        public DestroyAmmoPowerUp DestroyAmmoPowerUp
        {
            get
            {
                return TableSet.DestroyAmmoPowerUp[Id];
            }
        }

        public DestroyCharacter DestroyCharacter
        {
            get
            {
                return TableSet.DestroyCharacter[Id];
            }
        }

        public DestroyExplosiveBarrel DestroyExplosiveBarrel
        {
            get
            {
                return TableSet.DestroyExplosiveBarrel[Id];
            }
        }

        /// <summary>
        /// The property is named after its table, DynamicBoxCollider, but its type is BoxCollider.
        /// The same holds for DynamicCircleCollider and CircleCollider; these are the only two
        /// properties here whose name and type differ.
        /// </summary>
        public BoxCollider DynamicBoxCollider
        {
            get
            {
                return TableSet.DynamicBoxCollider[Id];
            }
        }

        public CircleCollider DynamicCircleCollider
        {
            get
            {
                return TableSet.DynamicCircleCollider[Id];
            }
        }

        public ExplosiveBarrel ExplosiveBarrel
        {
            get
            {
                return TableSet.ExplosiveBarrel[Id];
            }
        }

        public ExtinguishBurning ExtinguishBurning
        {
            get
            {
                return TableSet.ExtinguishBurning[Id];
            }
        }

        public FloatingMessage FloatingMessage
        {
            get
            {
                return TableSet.FloatingMessage[Id];
            }
        }

        public GameplayEvent GameplayEvent
        {
            get
            {
                return TableSet.GameplayEvent[Id];
            }
        }

        public Ghost Ghost
        {
            get
            {
                return TableSet.Ghost[Id];
            }
        }

        public GhostAbilityLock GhostAbilityLock
        {
            get
            {
                return TableSet.GhostAbilityLock[Id];
            }
        }

        public Grenade Grenade
        {
            get
            {
                return TableSet.Grenade[Id];
            }
        }

        public GrenadeCollision GrenadeCollision
        {
            get
            {
                return TableSet.GrenadeCollision[Id];
            }
        }

        public GrenadeCooldown GrenadeCooldown
        {
            get
            {
                return TableSet.GrenadeCooldown[Id];
            }
        }

        public GrenadeExplosing GrenadeExplosing
        {
            get
            {
                return TableSet.GrenadeExplosing[Id];
            }
        }

        public GrenadeExplosingTimer GrenadeExplosingTimer
        {
            get
            {
                return TableSet.GrenadeExplosingTimer[Id];
            }
        }

        public GrenadeInHand GrenadeInHand
        {
            get
            {
                return TableSet.GrenadeInHand[Id];
            }
        }

        public GrenadeMovement GrenadeMovement
        {
            get
            {
                return TableSet.GrenadeMovement[Id];
            }
        }

        public GrenadeStats GrenadeStats
        {
            get
            {
                return TableSet.GrenadeStats[Id];
            }
        }

        public Heal Heal
        {
            get
            {
                return TableSet.Heal[Id];
            }
        }

        public Healable Healable
        {
            get
            {
                return TableSet.Healable[Id];
            }
        }

        public Healer Healer
        {
            get
            {
                return TableSet.Healer[Id];
            }
        }

        public HealingPool HealingPool
        {
            get
            {
                return TableSet.HealingPool[Id];
            }
        }

        public Health Health
        {
            get
            {
                return TableSet.Health[Id];
            }
        }

        public HostilityGroup HostilityGroup
        {
            get
            {
                return TableSet.HostilityGroup[Id];
            }
        }

        public InsideInSteam InsideInSteam
        {
            get
            {
                return TableSet.InsideInSteam[Id];
            }
        }

        public Invincibility Invincibility
        {
            get
            {
                return TableSet.Invincibility[Id];
            }
        }

        public Invisible Invisible
        {
            get
            {
                return TableSet.Invisible[Id];
            }
        }

        public Kill Kill
        {
            get
            {
                return TableSet.Kill[Id];
            }
        }

        public LastDamageDirection LastDamageDirection
        {
            get
            {
                return TableSet.LastDamageDirection[Id];
            }
        }

        public LineOfSight LineOfSight
        {
            get
            {
                return TableSet.LineOfSight[Id];
            }
        }

        public MatchResult MatchResult
        {
            get
            {
                return TableSet.MatchResult[Id];
            }
        }

        public Movement Movement
        {
            get
            {
                return TableSet.Movement[Id];
            }
        }

        /// <summary>
        /// Movement and MovementExact are separate tables with separate rows. Nothing in this class
        /// copies a value from one into the other, so writing one leaves the other as it was.
        /// </summary>
        public MovementExact MovementExact
        {
            get
            {
                return TableSet.MovementExact[Id];
            }
        }

        public PhysicsDynamicBody PhysicsDynamicBody
        {
            get
            {
                return TableSet.PhysicsDynamicBody[Id];
            }
        }

        public Pickuper Pickuper
        {
            get
            {
                return TableSet.Pickuper[Id];
            }
        }

        /// <summary>
        /// The row returned here carries the two ulong fields S0 and S1 that AddRandom assigns;
        /// like every other property, the value comes from the table and is not held by the Entity.
        /// </summary>
        public Random Random
        {
            get
            {
                return TableSet.Random[Id];
            }
        }

        public Regeneration Regeneration
        {
            get
            {
                return TableSet.Regeneration[Id];
            }
        }

        public RequestAvatarSpawn RequestAvatarSpawn
        {
            get
            {
                return TableSet.RequestAvatarSpawn[Id];
            }
        }

        public RequestSpawnAmmoPowerUp RequestSpawnAmmoPowerUp
        {
            get
            {
                return TableSet.RequestSpawnAmmoPowerUp[Id];
            }
        }

        public RequestSpawnBarrel RequestSpawnBarrel
        {
            get
            {
                return TableSet.RequestSpawnBarrel[Id];
            }
        }

        public Score Score
        {
            get
            {
                return TableSet.Score[Id];
            }
        }

        public SelectedWeaponSlot SelectedWeaponSlot
        {
            get
            {
                return TableSet.SelectedWeaponSlot[Id];
            }
        }

        public SelectingTarget SelectingTarget
        {
            get
            {
                return TableSet.SelectingTarget[Id];
            }
        }

        public Shield Shield
        {
            get
            {
                return TableSet.Shield[Id];
            }
        }

        public ShieldRegenerationEvent ShieldRegenerationEvent
        {
            get
            {
                return TableSet.ShieldRegenerationEvent[Id];
            }
        }

        public ShootRequest ShootRequest
        {
            get
            {
                return TableSet.ShootRequest[Id];
            }
        }

        public Shot Shot
        {
            get
            {
                return TableSet.Shot[Id];
            }
        }

        public ShotDamage ShotDamage
        {
            get
            {
                return TableSet.ShotDamage[Id];
            }
        }

        public ShotDamageAfflicted ShotDamageAfflicted
        {
            get
            {
                return TableSet.ShotDamageAfflicted[Id];
            }
        }

        public ShotTarget ShotTarget
        {
            get
            {
                return TableSet.ShotTarget[Id];
            }
        }

        public SpawnAvatar SpawnAvatar
        {
            get
            {
                return TableSet.SpawnAvatar[Id];
            }
        }

        public SpawnInZone SpawnInZone
        {
            get
            {
                return TableSet.SpawnInZone[Id];
            }
        }

        public StaticBurningEffect StaticBurningEffect
        {
            get
            {
                return TableSet.StaticBurningEffect[Id];
            }
        }

        public StaticSlowingEffect StaticSlowingEffect
        {
            get
            {
                return TableSet.StaticSlowingEffect[Id];
            }
        }

        public ThrowingGrenade ThrowingGrenade
        {
            get
            {
                return TableSet.ThrowingGrenade[Id];
            }
        }

        public ThrowingGrenadeRequest ThrowingGrenadeRequest
        {
            get
            {
                return TableSet.ThrowingGrenadeRequest[Id];
            }
        }

        public TimerBurningEffect TimerBurningEffect
        {
            get
            {
                return TableSet.TimerBurningEffect[Id];
            }
        }

        public TimerSlowingEffect TimerSlowingEffect
        {
            get
            {
                return TableSet.TimerSlowingEffect[Id];
            }
        }

        public Transform Transform
        {
            get
            {
                return TableSet.Transform[Id];
            }
        }

        /// <summary>
        /// Read from its own table, separate from Transform; a position set through AddTransform
        /// does not appear here unless some other code copies it across.
        /// </summary>
        public TransformExact TransformExact
        {
            get
            {
                return TableSet.TransformExact[Id];
            }
        }

        public Weapon Weapon
        {
            get
            {
                return TableSet.Weapon[Id];
            }
        }

        public WeaponAmmo WeaponAmmo
        {
            get
            {
                return TableSet.WeaponAmmo[Id];
            }
        }

        public WeaponCustomisation WeaponCustomisation
        {
            get
            {
                return TableSet.WeaponCustomisation[Id];
            }
        }

        public WeaponDamageChanging WeaponDamageChanging
        {
            get
            {
                return TableSet.WeaponDamageChanging[Id];
            }
        }

        public WeaponDamageCharge WeaponDamageCharge
        {
            get
            {
                return TableSet.WeaponDamageCharge[Id];
            }
        }

        public WeaponDamageReduction WeaponDamageReduction
        {
            get
            {
                return TableSet.WeaponDamageReduction[Id];
            }
        }

        public WeaponFloatingDamage WeaponFloatingDamage
        {
            get
            {
                return TableSet.WeaponFloatingDamage[Id];
            }
        }

        /// <summary>
        /// The weapon-state properties such as WeaponGetReady, WeaponReady, WeaponLowered,
        /// WeaponReloading and WeaponHolstered each read a separate table. As far as this class is
        /// concerned, any number of them can have a row for the same Id at once; which ones are
        /// present depends only on the Add and Del calls made elsewhere.
        /// </summary>
        public WeaponGetReady WeaponGetReady
        {
            get
            {
                return TableSet.WeaponGetReady[Id];
            }
        }

        public WeaponHolstered WeaponHolstered
        {
            get
            {
                return TableSet.WeaponHolstered[Id];
            }
        }

        public WeaponHolstering WeaponHolstering
        {
            get
            {
                return TableSet.WeaponHolstering[Id];
            }
        }

        public WeaponLowered WeaponLowered
        {
            get
            {
                return TableSet.WeaponLowered[Id];
            }
        }

        public WeaponLowering WeaponLowering
        {
            get
            {
                return TableSet.WeaponLowering[Id];
            }
        }

        public WeaponPowershot WeaponPowershot
        {
            get
            {
                return TableSet.WeaponPowershot[Id];
            }
        }

        public WeaponReady WeaponReady
        {
            get
            {
                return TableSet.WeaponReady[Id];
            }
        }

        public WeaponReloading WeaponReloading
        {
            get
            {
                return TableSet.WeaponReloading[Id];
            }
        }

        public WeaponRising WeaponRising
        {
            get
            {
                return TableSet.WeaponRising[Id];
            }
        }

        public WeaponShooting WeaponShooting
        {
            get
            {
                return TableSet.WeaponShooting[Id];
            }
        }

        public WeaponShotLastBullet WeaponShotLastBullet
        {
            get
            {
                return TableSet.WeaponShotLastBullet[Id];
            }
        }

        public WeaponStats WeaponStats
        {
            get
            {
                return TableSet.WeaponStats[Id];
            }
        }

        /// <summary>
        /// Last lookup of the region; like the rest, it returns the table's value for Id without
        /// touching any other table.
        /// </summary>
        public WeaponUnholstering WeaponUnholstering
        {
            get
            {
                return TableSet.WeaponUnholstering[Id];
            }
        }

        #endregion



        #region Add and delete methods

        /// <summary>
        /// The parameterless Add overloads return the result of Insert(Id) without setting any
        /// field, so the new component holds whatever Insert gave it and the caller fills it in.
        /// What happens when Id already has a row in that table is up to the table's Insert; no
        /// method here checks for one first.
        /// </summary>
        public ActiveCharacterModifier AddActiveCharacterModifier()
        {
            return TableSet.ActiveCharacterModifier.Insert(Id);
        }

        /// <summary>
        /// Inserts the row, then assigns Subject and ModifierId on the returned component and
        /// returns it. For example, AddActiveCharacterModifier(e, 7) gives a component with Subject
        /// e and ModifierId 7. Subject is an Entity reference, while the modifier is named by a
        /// plain uint.
        /// </summary>
        public ActiveCharacterModifier AddActiveCharacterModifier(Entity subject, uint modifierId)
        {
            var component = TableSet.ActiveCharacterModifier.Insert(Id);
            component.Subject = subject;
            component.ModifierId = modifierId;
            return component;
        }

        /// <summary>
        /// Each Del method passes Id to the table's Delete and returns nothing, so the caller
        /// learns nothing about whether a row existed. Deleting one component touches only its own
        /// table; the entity's other components and the Entity object itself are left as they were.
        /// </summary>
        public void DelActiveCharacterModifier()
        {
            TableSet.ActiveCharacterModifier.Delete(Id);
        }

        public ActiveWeaponModifier AddActiveWeaponModifier()
        {
            return TableSet.ActiveWeaponModifier.Insert(Id);
        }

        /// <summary>
        /// Same shape as the character-modifier overload, but writes to the ActiveWeaponModifier
        /// table. The two modifier kinds live in separate tables, so nothing here prevents one Id
        /// from having a row in both.
        /// </summary>
        public ActiveWeaponModifier AddActiveWeaponModifier(Entity subject, uint modifierId)
        {
            var component = TableSet.ActiveWeaponModifier.Insert(Id);
            component.Subject = subject;
            component.ModifierId = modifierId;
            return component;
        }

        public void DelActiveWeaponModifier()
        {
            TableSet.ActiveWeaponModifier.Delete(Id);
        }

        public AiBattleData AddAiBattleData()
        {
            return TableSet.AiBattleData.Insert(Id);
        }

        /// <summary>
        /// Stores configEntityId as a uint id rather than an Entity reference, and
        /// aimMagnitudeCompressed exactly as given. No conversion or range check happens here, so a
        /// value passed as 0.75f is stored as 0.75f.
        /// </summary>
        public AiBattleData AddAiBattleData(uint configEntityId, float aimMagnitudeCompressed)
        {
            var component = TableSet.AiBattleData.Insert(Id);
            component.ConfigEntityId = configEntityId;
            component.AimMagnitudeCompressed = aimMagnitudeCompressed;
            return component;
        }

        public void DelAiBattleData()
        {
            TableSet.AiBattleData.Delete(Id);
        }

        /// <summary>
        /// Aimable has only the parameterless Add, as do Aiming, Avatar, Bot and several others.
        /// For those types this class offers no way to fill fields at insertion, so any initial
        /// values have to be written on the returned component.
        /// </summary>
        public Aimable AddAimable()
        {
            return TableSet.Aimable.Insert(Id);
        }

        public void DelAimable()
        {
            TableSet.Aimable.Delete(Id);
        }

        public Aiming AddAiming()
        {
            return TableSet.Aiming.Insert(Id);
        }

        public void DelAiming()
        {
            TableSet.Aiming.Delete(Id);
        }

        public AmmoPowerUp AddAmmoPowerUp()
        {
            return TableSet.AmmoPowerUp.Insert(Id);
        }

        /// <summary>
        /// Sets StatsId and then PickedUpAmmo; for example, AddAmmoPowerUp(3, false) yields StatsId
        /// 3 with PickedUpAmmo false.
        /// </summary>
        public AmmoPowerUp AddAmmoPowerUp(uint statsId, bool pickedUpAmmo)
        {
            var component = TableSet.AmmoPowerUp.Insert(Id);
            component.StatsId = statsId;
            component.PickedUpAmmo = pickedUpAmmo;
            return component;
        }

        public void DelAmmoPowerUp()
        {
            TableSet.AmmoPowerUp.Delete(Id);
        }

        public AmmoToAdd AddAmmoToAdd()
        {
            return TableSet.AmmoToAdd.Insert(Id);
        }

        /// <summary>
        /// The count is an int, so a negative ammoCount is accepted and stored unchanged. For
        /// example, AddAmmoToAdd(-5) yields AmmoCount -5, and whatever consumes the row has to deal
        /// with the sign.
        /// </summary>
        public AmmoToAdd AddAmmoToAdd(int ammoCount)
        {
            var component = TableSet.AmmoToAdd.Insert(Id);
            component.AmmoCount = ammoCount;
            return component;
        }

        public void DelAmmoToAdd()
        {
            TableSet.AmmoToAdd.Delete(Id);
        }

        public AssistByKilling AddAssistByKilling()
        {
            return TableSet.AssistByKilling.Insert(Id);
        }

        /// <summary>
        /// Stores the source and target as uint ids, whereas AddAssistTracking stores them as
        /// Entity references. Code moving data between the two has to convert, for instance by
        /// using an Entity's Id to fill sourceId.
        /// </summary>
        public AssistByKilling AddAssistByKilling(uint sourceId, uint targetId)
        {
            var component = TableSet.AssistByKilling.Insert(Id);
            component.SourceId = sourceId;
            component.TargetId = targetId;
            return component;
        }

        public void DelAssistByKilling()
        {
            TableSet.AssistByKilling.Delete(Id);
        }

        public AssistedAimingUser AddAssistedAimingUser()
        {
            return TableSet.AssistedAimingUser.Insert(Id);
        }

        public void DelAssistedAimingUser()
        {
            TableSet.AssistedAimingUser.Delete(Id);
        }

        public AssistTracking AddAssistTracking()
        {
            return TableSet.AssistTracking.Insert(Id);
        }

        /// <summary>
        /// Source and Target are kept as Entity references and Time as an int. A null Entity is
        /// stored as given, since nothing here checks the arguments.
        /// </summary>
        public AssistTracking AddAssistTracking(Entity source, Entity target, int time)
        {
            var component = TableSet.AssistTracking.Insert(Id);
            component.Source = source;
            component.Target = target;
            component.Time = time;
            return component;
        }

        public void DelAssistTracking()
        {
            TableSet.AssistTracking.Delete(Id);
        }

        public Avatar AddAvatar()
        {
            return TableSet.Avatar.Insert(Id);
        }

        public void DelAvatar()
        {
            TableSet.Avatar.Delete(Id);
        }

        public BarrierShield AddBarrierShield()
        {
            return TableSet.BarrierShield.Insert(Id);
        }

        /// <summary>
        /// Five values, three of them float: barrierRadius, barrierLifetime and
        /// barrierDamageReductionPercent. They are positional and share a type, so swapping two of
        /// them compiles and silently stores the wrong fields; named arguments at the call site
        /// keep them straight. barrierFinishTime is an int, unlike the float barrierLifetime, and
        /// no consistency between the two is enforced here.
        /// </summary>
        public BarrierShield AddBarrierShield(float barrierRadius, int barrierFinishTime, float barrierLifetime, float barrierDamageReductionPercent, Entity owner)
        {
            var component = TableSet.BarrierShield.Insert(Id);
            component.BarrierRadius = barrierRadius;
            component.BarrierFinishTime = barrierFinishTime;
            component.BarrierLifetime = barrierLifetime;
            component.BarrierDamageReductionPercent = barrierDamageReductionPercent;
            component.Owner = owner;
            return component;
        }

        public void DelBarrierShield()
        {
            TableSet.BarrierShield.Delete(Id);
        }

        public Beacon AddBeacon()
        {
            return TableSet.Beacon.Insert(Id);
        }

        /// <summary>
        /// Sets StatsId and TeamId, both uint. Because they share a type, passing them in the wrong
        /// order still compiles: AddBeacon(teamId, statsId) stores the team as StatsId.
        /// </summary>
        public Beacon AddBeacon(uint statsId, uint teamId)
        {
            var component = TableSet.Beacon.Insert(Id);
            component.StatsId = statsId;
            component.TeamId = teamId;
            return component;
        }

        public void DelBeacon()
        {
            TableSet.Beacon.Delete(Id);
        }

        public BeaconInvader AddBeaconInvader()
        {
            return TableSet.BeaconInvader.Insert(Id);
        }

        /// <summary>
        /// Carries only the team id. BeaconInvader and Beacon sit in different tables, so this
        /// class allows an entity to have both.
        /// </summary>
        public BeaconInvader AddBeaconInvader(uint teamId)
        {
            var component = TableSet.BeaconInvader.Insert(Id);
            component.TeamId = teamId;
            return component;
        }

        public void DelBeaconInvader()
        {
            TableSet.BeaconInvader.Delete(Id);
        }

        public Bot AddBot()
        {
            return TableSet.Bot.Insert(Id);
        }

        public void DelBot()
        {
            TableSet.Bot.Delete(Id);
        }

        public ChangeWeapon AddChangeWeapon()
        {
            return TableSet.ChangeWeapon.Insert(Id);
        }

        /// <summary>
        /// From and To are both Entity, so reversing the arguments compiles and records the change
        /// backwards; null for either is stored unchanged.
        /// </summary>
        public ChangeWeapon AddChangeWeapon(Entity from, Entity to)
        {
            var component = TableSet.ChangeWeapon.Insert(Id);
            component.From = from;
            component.To = to;
            return component;
        }

        public void DelChangeWeapon()
        {
            TableSet.ChangeWeapon.Delete(Id);
        }

        public CharacterRotation AddCharacterRotation()
        {
            return TableSet.CharacterRotation.Insert(Id);
        }

        /// <summary>
        /// Stores the target angle as given, with no wrapping into a range; a call with 370f keeps
        /// 370f.
        /// </summary>
        public CharacterRotation AddCharacterRotation(float toAngle)
        {
            var component = TableSet.CharacterRotation.Insert(Id);
            component.ToAngle = toAngle;
            return component;
        }

        public void DelCharacterRotation()
        {
            TableSet.CharacterRotation.Delete(Id);
        }

        public CharacterStats AddCharacterStats()
        {
            return TableSet.CharacterStats.Insert(Id);
        }

        public void DelCharacterStats()
        {
            TableSet.CharacterStats.Delete(Id);
        }

        public ClientWeaponChargeProgress AddClientWeaponChargeProgress()
        {
            return TableSet.ClientWeaponChargeProgress.Insert(Id);
        }

        /// <summary>
        /// Progress is a float stored without clamping, so a value such as 1.5f is kept as it is.
        /// </summary>
        public ClientWeaponChargeProgress AddClientWeaponChargeProgress(float progress)
        {
            var component = TableSet.ClientWeaponChargeProgress.Insert(Id);
            component.Progress = progress;
            return component;
        }

        public void DelClientWeaponChargeProgress()
        {
            TableSet.ClientWeaponChargeProgress.Delete(Id);
        }

        public CurrentTarget AddCurrentTarget()
        {
            return TableSet.CurrentTarget.Insert(Id);
        }

        public void DelCurrentTarget()
        {
            TableSet.CurrentTarget.Delete(Id);
        }

        public CurrentWeapon AddCurrentWeapon()
        {
            return TableSet.CurrentWeapon.Insert(Id);
        }

        /// <summary>
        /// Stores the weapon's own Entity, so reading CurrentWeapon.Weapon later gives back that
        /// Entity and, through its Id, the weapon's own rows.
        /// </summary>
        public CurrentWeapon AddCurrentWeapon(Entity weapon)
        {
            var component = TableSet.CurrentWeapon.Insert(Id);
            component.Weapon = weapon;
            return component;
        }

        public void DelCurrentWeapon()
        {
            TableSet.CurrentWeapon.Delete(Id);
        }

        public Damage AddDamage()
        {
            return TableSet.Damage.Insert(Id);
        }

        /// <summary>
        /// The longest overload here takes three Entity references (victim, source, medium), an
        /// unsigned total, a grenade flag, the DamageType and a weapon instance id. Victim, source
        /// and medium share a type, so only the caller keeps their order right. Total is unsigned:
        /// an int variable holding -1, cast in an unchecked context, arrives as 4294967295.
        /// </summary>
        public Damage AddDamage(Entity victim, Entity source, Entity medium, uint total, bool grenade, Aftermath.Common.WorldState.DamageSystems.DamageType damageType, uint weaponInstanceId)
        {
            var component = TableSet.Damage.Insert(Id);
            component.Victim = victim;
            component.Source = source;
            component.Medium = medium;
            component.Total = total;
            component.Grenade = grenade;
            component.DamageType = damageType;
            component.WeaponInstanceId = weaponInstanceId;
            return component;
        }

        public void DelDamage()
        {
            TableSet.Damage.Delete(Id);
        }

        public DamageAiInfo AddDamageAiInfo()
        {
            return TableSet.DamageAiInfo.Insert(Id);
        }

        /// <summary>
        /// Records only the victim. The DamageAiInfo row is keyed by this entity's Id, while the
        /// victim is a separate Entity stored inside it.
        /// </summary>
        public DamageAiInfo AddDamageAiInfo(Entity victim)
        {
            var component = TableSet.DamageAiInfo.Insert(Id);
            component.Victim = victim;
            return component;
        }

        public void DelDamageAiInfo()
        {
            TableSet.DamageAiInfo.Delete(Id);
        }

        public DamageMarker AddDamageMarker()
        {
            return TableSet.DamageMarker.Insert(Id);
        }

        /// <summary>
        /// Time comes first as an int, followed by the source and target Entity references, the
        /// same time, source, target order that AddKill uses.
        /// </summary>
        public DamageMarker AddDamageMarker(int time, Entity source, Entity target)
        {
            var component = TableSet.DamageMarker.Insert(Id);
            component.Time = time;
            component.Source = source;
            component.Target = target;
            return component;
        }

        public void DelDamageMarker()
        {
            TableSet.DamageMarker.Delete(Id);
        }

        public DamageNumber AddDamageNumber()
        {
            return TableSet.DamageNumber.Insert(Id);
        }

        /// <summary>
        /// createdTime, damage and damageProgress are all uint, so unlike the int times elsewhere
        /// in this class, this created time cannot be negative. For example, AddDamageNumber(1200,
        /// a, b, 35, type, 0) stores CreatedTime 1200, Damage 35 and DamageProgress 0.
        /// </summary>
        public DamageNumber AddDamageNumber(uint createdTime, Entity source, Entity target, uint damage, Aftermath.Common.WorldState.DamageSystems.DamageType damageType, uint damageProgress)
        {
            var component = TableSet.DamageNumber.Insert(Id);
            component.CreatedTime = createdTime;
            component.Source = source;
            component.Target = target;
            component.Damage = damage;
            component.DamageType = damageType;
            component.DamageProgress = damageProgress;
            return component;
        }

        public void DelDamageNumber()
        {
            TableSet.DamageNumber.Delete(Id);
        }

        /// <summary>
        /// Despite its name, this only inserts a row into the DeleteActiveModifiers table; it
        /// deletes nothing itself.
        /// </summary>
        public DeleteActiveModifiers AddDeleteActiveModifiers()
        {
            return TableSet.DeleteActiveModifiers.Insert(Id);
        }

        public void DelDeleteActiveModifiers()
        {
            TableSet.DeleteActiveModifiers.Delete(Id);
        }

        public DestroyAmmoPowerUp AddDestroyAmmoPowerUp()
        {
            return TableSet.DestroyAmmoPowerUp.Insert(Id);
        }

        public void DelDestroyAmmoPowerUp()
        {
            TableSet.DestroyAmmoPowerUp.Delete(Id);
        }

        /// <summary>
        /// AddDestroyCharacter likewise only inserts a row; neither it nor the other AddDestroy
        /// methods remove any component.
        /// </summary>
        public DestroyCharacter AddDestroyCharacter()
        {
            return TableSet.DestroyCharacter.Insert(Id);
        }

        public void DelDestroyCharacter()
        {
            TableSet.DestroyCharacter.Delete(Id);
        }

        public DestroyExplosiveBarrel AddDestroyExplosiveBarrel()
        {
            return TableSet.DestroyExplosiveBarrel.Insert(Id);
        }

        public void DelDestroyExplosiveBarrel()
        {
            TableSet.DestroyExplosiveBarrel.Delete(Id);
        }

        public BoxCollider AddDynamicBoxCollider()
        {
            return TableSet.DynamicBoxCollider.Insert(Id);
        }

        /// <summary>
        /// Size is a Volatile.Vector2 and Height a separate float, both stored as given. The row
        /// lands in the DynamicBoxCollider table even though its type is BoxCollider.
        /// </summary>
        public BoxCollider AddDynamicBoxCollider(Volatile.Vector2 size, float height)
        {
            var component = TableSet.DynamicBoxCollider.Insert(Id);
            component.Size = size;
            component.Height = height;
            return component;
        }

        public void DelDynamicBoxCollider()
        {
            TableSet.DynamicBoxCollider.Delete(Id);
        }

        public CircleCollider AddDynamicCircleCollider()
        {
            return TableSet.DynamicCircleCollider.Insert(Id);
        }

        /// <summary>
        /// Radius and Height are both float, so their order is the caller's responsibility;
        /// AddDynamicCircleCollider(0.5f, 2f) stores Radius 0.5 and Height 2.
        /// </summary>
        public CircleCollider AddDynamicCircleCollider(float radius, float height)
        {
            var component = TableSet.DynamicCircleCollider.Insert(Id);
            component.Radius = radius;
            component.Height = height;
            return component;
        }

        public void DelDynamicCircleCollider()
        {
            TableSet.DynamicCircleCollider.Delete(Id);
        }

        public ExplosiveBarrel AddExplosiveBarrel()
        {
            return TableSet.ExplosiveBarrel.Insert(Id);
        }

        public void DelExplosiveBarrel()
        {
            TableSet.ExplosiveBarrel.Delete(Id);
        }

        public ExtinguishBurning AddExtinguishBurning()
        {
            return TableSet.ExtinguishBurning.Insert(Id);
        }

        /// <summary>
        /// Stores the target as a uint id together with the deleteOnThisTick flag; this method only
        /// records the flag and removes nothing.
        /// </summary>
        public ExtinguishBurning AddExtinguishBurning(uint targetId, bool deleteOnThisTick)
        {
            var component = TableSet.ExtinguishBurning.Insert(Id);
            component.TargetId = targetId;
            component.DeleteOnThisTick = deleteOnThisTick;
            return component;
        }

        public void DelExtinguishBurning()
        {
            TableSet.ExtinguishBurning.Delete(Id);
        }

        public FloatingMessage AddFloatingMessage()
        {
            return TableSet.FloatingMessage.Insert(Id);
        }

        /// <summary>
        /// The type argument is the GameplayEventType from the FloatingMessages namespace, the same
        /// type AddGameplayEvent takes, paired here with an owner Entity and an int time.
        /// </summary>
        public FloatingMessage AddFloatingMessage(Entity owner, Aftermath.Common.WorldState.FloatingMessages.GameplayEventType type, int time)
        {
            var component = TableSet.FloatingMessage.Insert(Id);
            component.Owner = owner;
            component.Type = type;
            component.Time = time;
            return component;
        }

        public void DelFloatingMessage()
        {
            TableSet.FloatingMessage.Delete(Id);
        }

        public GameplayEvent AddGameplayEvent()
        {
            return TableSet.GameplayEvent.Insert(Id);
        }

        /// <summary>
        /// Takes the type first and the initiator second, the reverse of AddFloatingMessage, which
        /// puts the owner Entity before the type; the compiler catches a swap here because the two
        /// have different types.
        /// </summary>
        public GameplayEvent AddGameplayEvent(Aftermath.Common.WorldState.FloatingMessages.GameplayEventType type, Entity initiator)
        {
            var component = TableSet.GameplayEvent.Insert(Id);
            component.Type = type;
            component.Initiator = initiator;
            return component;
        }

        public void DelGameplayEvent()
        {
            TableSet.GameplayEvent.Delete(Id);
        }

        public Ghost AddGhost()
        {
            return TableSet.Ghost.Insert(Id);
        }

        /// <summary>
        /// InvisibilityEndTime is an int stored as given. No comparison with any current time
        /// happens here, so an end time already in the past is accepted.
        /// </summary>
        public Ghost AddGhost(int invisibilityEndTime)
        {
            var component = TableSet.Ghost.Insert(Id);
            component.InvisibilityEndTime = invisibilityEndTime;
            return component;
        }

        public void DelGhost()
        {
            TableSet.Ghost.Delete(Id);
        }

        public GhostAbilityLock AddGhostAbilityLock()
        {
            return TableSet.GhostAbilityLock.Insert(Id);
        }

        /// <summary>
        /// Same pattern for GhostAbilityLock: a single int EndTime, stored with no check against
        /// the present time.
        /// </summary>
        public GhostAbilityLock AddGhostAbilityLock(int endTime)
        {
            var component = TableSet.GhostAbilityLock.Insert(Id);
            component.EndTime = endTime;
            return component;
        }

        public void DelGhostAbilityLock()
        {
            TableSet.GhostAbilityLock.Delete(Id);
        }

        public Grenade AddGrenade()
        {
            return TableSet.Grenade.Insert(Id);
        }

        /// <summary>
        /// Keeps owner as an Entity reference on this entity's Grenade row; only the reference is
        /// assigned, so later reads of the owner go through that Entity.
        /// </summary>
        public Grenade AddGrenade(Entity owner)
        {
            var component = TableSet.Grenade.Insert(Id);
            component.Owner = owner;
            return component;
        }

        public void DelGrenade()
        {
            TableSet.Grenade.Delete(Id);
        }

        public GrenadeCollision AddGrenadeCollision()
        {
            return TableSet.GrenadeCollision.Insert(Id);
        }

        /// <summary>
        /// Stores a Volatile.Vector2 position exactly as passed, with no change of coordinates.
        /// </summary>
        public GrenadeCollision AddGrenadeCollision(Volatile.Vector2 position)
        {
            var component = TableSet.GrenadeCollision.Insert(Id);
            component.Position = position;
            return component;
        }

        public void DelGrenadeCollision()
        {
            TableSet.GrenadeCollision.Delete(Id);
        }

        public GrenadeCooldown AddGrenadeCooldown()
        {
            return TableSet.GrenadeCooldown.Insert(Id);
        }

        public void DelGrenadeCooldown()
        {
            TableSet.GrenadeCooldown.Delete(Id);
        }

        public GrenadeExplosing AddGrenadeExplosing()
        {
            return TableSet.GrenadeExplosing.Insert(Id);
        }

        /// <summary>
        /// This position is separate from any Transform row the same Id may have, and nothing here
        /// keeps the two in step.
        /// </summary>
        public GrenadeExplosing AddGrenadeExplosing(Volatile.Vector2 position, Entity owner)
        {
            var component = TableSet.GrenadeExplosing.Insert(Id);
            component.Position = position;
            component.Owner = owner;
            return component;
        }

        public void DelGrenadeExplosing()
        {
            TableSet.GrenadeExplosing.Delete(Id);
        }

        public GrenadeExplosingTimer AddGrenadeExplosingTimer()
        {
            return TableSet.GrenadeExplosingTimer.Insert(Id);
        }

        /// <summary>
        /// Sets only StartTime; the other fields of the row keep what Insert gave them.
        /// </summary>
        public GrenadeExplosingTimer AddGrenadeExplosingTimer(int startTime)
        {
            var component = TableSet.GrenadeExplosingTimer.Insert(Id);
            component.StartTime = startTime;
            return component;
        }

        public void DelGrenadeExplosingTimer()
        {
            TableSet.GrenadeExplosingTimer.Delete(Id);
        }

        public GrenadeInHand AddGrenadeInHand()
        {
            return TableSet.GrenadeInHand.Insert(Id);
        }

        public void DelGrenadeInHand()
        {
            TableSet.GrenadeInHand.Delete(Id);
        }

        public GrenadeMovement AddGrenadeMovement()
        {
            return TableSet.GrenadeMovement.Insert(Id);
        }

        /// <summary>
        /// Takes three values: height and verticalVelocity are floats and velocity is a
        /// Volatile.Vector2, so height and verticalVelocity can be swapped without a compiler
        /// error. For example, AddGrenadeMovement(1f, v, 4f) stores Height 1, Velocity v and
        /// VerticalVelocity 4.
        /// </summary>
        public GrenadeMovement AddGrenadeMovement(float height, Volatile.Vector2 velocity, float verticalVelocity)
        {
            var component = TableSet.GrenadeMovement.Insert(Id);
            component.Height = height;
            component.Velocity = velocity;
            component.VerticalVelocity = verticalVelocity;
            return component;
        }

        public void DelGrenadeMovement()
        {
            TableSet.GrenadeMovement.Delete(Id);
        }

        public GrenadeStats AddGrenadeStats()
        {
            return TableSet.GrenadeStats.Insert(Id);
        }

        public void DelGrenadeStats()
        {
            TableSet.GrenadeStats.Delete(Id);
        }

        public Heal AddHeal()
        {
            return TableSet.Heal.Insert(Id);
        }

        /// <summary>
        /// Hp is an int, so a negative amount is accepted and stored; AddHeal(25, a, b) yields Hp
        /// 25 with Source a and Target b.
        /// </summary>
        public Heal AddHeal(int hp, Entity source, Entity target)
        {
            var component = TableSet.Heal.Insert(Id);
            component.Hp = hp;
            component.Source = source;
            component.Target = target;
            return component;
        }

        public void DelHeal()
        {
            TableSet.Heal.Delete(Id);
        }

        public Healable AddHealable()
        {
            return TableSet.Healable.Insert(Id);
        }

        public void DelHealable()
        {
            TableSet.Healable.Delete(Id);
        }

        public Healer AddHealer()
        {
            return TableSet.Healer.Insert(Id);
        }

        /// <summary>
        /// healRadius and healSpeed are both positional floats, so they are easy to swap. The row
        /// sits in the Healer table, separate from the Healable and HealingPool tables.
        /// </summary>
        public Healer AddHealer(float healRadius, float healSpeed)
        {
            var component = TableSet.Healer.Insert(Id);
            component.HealRadius = healRadius;
            component.HealSpeed = healSpeed;
            return component;
        }

        public void DelHealer()
        {
            TableSet.Healer.Delete(Id);
        }

        public HealingPool AddHealingPool()
        {
            return TableSet.HealingPool.Insert(Id);
        }

        /// <summary>
        /// Mirrors AddBarrierShield: a radius, an int finish time, a float lifetime, a per-second
        /// amount and an owner. Here the amount is a uint, so it cannot be negative.
        /// HealingFinishTime and HealingLifetime are stored independently, with no check that they
        /// agree.
        /// </summary>
        public HealingPool AddHealingPool(float healingRadius, int healingFinishTime, float healingLifetime, uint healingPerSecond, Entity owner)
        {
            var component = TableSet.HealingPool.Insert(Id);
            component.HealingRadius = healingRadius;
            component.HealingFinishTime = healingFinishTime;
            component.HealingLifetime = healingLifetime;
            component.HealingPerSecond = healingPerSecond;
            component.Owner = owner;
            return component;
        }

        public void DelHealingPool()
        {
            TableSet.HealingPool.Delete(Id);
        }

        public Health AddHealth()
        {
            return TableSet.Health.Insert(Id);
        }

        /// <summary>
        /// Hp is signed and Max unsigned, and nothing here clamps Hp to the range 0 to Max.
        /// AddHealth(120, 100) stores Hp 120 above Max 100, and AddHealth(-1, 100) stores Hp -1, so
        /// callers that need Hp in range must pass it that way.
        /// </summary>
        public Health AddHealth(int hp, uint max)
        {
            var component = TableSet.Health.Insert(Id);
            component.Hp = hp;
            component.Max = max;
            return component;
        }

        public void DelHealth()
        {
            TableSet.Health.Delete(Id);
        }

        public HostilityGroup AddHostilityGroup()
        {
            return TableSet.HostilityGroup.Insert(Id);
        }

        /// <summary>
        /// Stores a HostilityLayer, the same type AddShotTarget records on a shot target, and
        /// assigns it unchanged.
        /// </summary>
        public HostilityGroup AddHostilityGroup(HostilityLayer hostilityLayer)
        {
            var component = TableSet.HostilityGroup.Insert(Id);
            component.HostilityLayer = hostilityLayer;
            return component;
        }

        public void DelHostilityGroup()
        {
            TableSet.HostilityGroup.Delete(Id);
        }

        public InsideInSteam AddInsideInSteam()
        {
            return TableSet.InsideInSteam.Insert(Id);
        }

        public void DelInsideInSteam()
        {
            TableSet.InsideInSteam.Delete(Id);
        }

        public Invincibility AddInvincibility()
        {
            return TableSet.Invincibility.Insert(Id);
        }

        /// <summary>
        /// FadeTime is the only argument; every other field stays as Insert returned it.
        /// </summary>
        public Invincibility AddInvincibility(int fadeTime)
        {
            var component = TableSet.Invincibility.Insert(Id);
            component.FadeTime = fadeTime;
            return component;
        }

        public void DelInvincibility()
        {
            TableSet.Invincibility.Delete(Id);
        }

        public Invisible AddInvisible()
        {
            return TableSet.Invisible.Insert(Id);
        }

        public void DelInvisible()
        {
            TableSet.Invisible.Delete(Id);
        }

        public Kill AddKill()
        {
            return TableSet.Kill.Insert(Id);
        }

        /// <summary>
        /// Takes six values: time, three Entity references (source, target, medium), the grenade
        /// flag and a uint weapon instance id. The Entity arguments share a type, so only the
        /// caller keeps their order right. Compared with AddDamage, Kill has Target where Damage
        /// has Victim, adds Time, and has no Total or DamageType.
        /// </summary>
        public Kill AddKill(int time, Entity source, Entity target, Entity medium, bool grenade, uint weaponInstanceId)
        {
            var component = TableSet.Kill.Insert(Id);
            component.Time = time;
            component.Source = source;
            component.Target = target;
            component.Medium = medium;
            component.Grenade = grenade;
            component.WeaponInstanceId = weaponInstanceId;
            return component;
        }

        public void DelKill()
        {
            TableSet.Kill.Delete(Id);
        }

        public LastDamageDirection AddLastDamageDirection()
        {
            return TableSet.LastDamageDirection.Insert(Id);
        }

        /// <summary>
        /// Stores the vector exactly as passed; it is not normalised here, so a vector of any
        /// length is kept.
        /// </summary>
        public LastDamageDirection AddLastDamageDirection(Volatile.Vector2 lastDamageDirectionVector)
        {
            var component = TableSet.LastDamageDirection.Insert(Id);
            component.LastDamageDirectionVector = lastDamageDirectionVector;
            return component;
        }

        public void DelLastDamageDirection()
        {
            TableSet.LastDamageDirection.Delete(Id);
        }

        public LineOfSight AddLineOfSight()
        {
            return TableSet.LineOfSight.Insert(Id);
        }

        public void DelLineOfSight()
        {
            TableSet.LineOfSight.Delete(Id);
        }

        public MatchResult AddMatchResult()
        {
            return TableSet.MatchResult.Insert(Id);
        }

        public void DelMatchResult()
        {
            TableSet.MatchResult.Delete(Id);
        }

        public Movement AddMovement()
        {
            return TableSet.Movement.Insert(Id);
        }

        public void DelMovement()
        {
            TableSet.Movement.Delete(Id);
        }

        public MovementExact AddMovementExact()
        {
            return TableSet.MovementExact.Insert(Id);
        }

        /// <summary>
        /// Sets Velocity on the MovementExact row only; the Movement table is not touched.
        /// </summary>
        public MovementExact AddMovementExact(Volatile.Vector2 velocity)
        {
            var component = TableSet.MovementExact.Insert(Id);
            component.Velocity = velocity;
            return component;
        }

        public void DelMovementExact()
        {
            TableSet.MovementExact.Delete(Id);
        }

        public PhysicsDynamicBody AddPhysicsDynamicBody()
        {
            return TableSet.PhysicsDynamicBody.Insert(Id);
        }

        /// <summary>
        /// Takes a CollisionLayer from Aftermath.Common.Physics and stores it unchanged.
        /// </summary>
        public PhysicsDynamicBody AddPhysicsDynamicBody(Aftermath.Common.Physics.CollisionLayer collisionLayer)
        {
            var component = TableSet.PhysicsDynamicBody.Insert(Id);
            component.CollisionLayer = collisionLayer;
            return component;
        }

        public void DelPhysicsDynamicBody()
        {
            TableSet.PhysicsDynamicBody.Delete(Id);
        }

        public Pickuper AddPickuper()
        {
            return TableSet.Pickuper.Insert(Id);
        }

        public void DelPickuper()
        {
            TableSet.Pickuper.Delete(Id);
        }

        public Random AddRandom()
        {
            return TableSet.Random.Insert(Id);
        }

        /// <summary>
        /// Assigns s0 to S0 and s1 to S1 in that order. Both are ulong, so swapping the arguments
        /// compiles and gives the row a different pair: AddRandom(1, 2) and AddRandom(2, 1) store
        /// different values.
        /// </summary>
        public Random AddRandom(ulong s0, ulong s1)
        {
            var component = TableSet.Random.Insert(Id);
            component.S0 = s0;
            component.S1 = s1;
            return component;
        }

        public void DelRandom()
        {
            TableSet.Random.Delete(Id);
        }

        public Regeneration AddRegeneration()
        {
            return TableSet.Regeneration.Insert(Id);
        }

        public void DelRegeneration()
        {
            TableSet.Regeneration.Delete(Id);
        }

        public RequestAvatarSpawn AddRequestAvatarSpawn()
        {
            return TableSet.RequestAvatarSpawn.Insert(Id);
        }

        /// <summary>
        /// Takes two int times, requestTime then time, both stored as given. No ordering between
        /// them is enforced, so (500, 200) is kept as is.
        /// </summary>
        public RequestAvatarSpawn AddRequestAvatarSpawn(int requestTime, int time)
        {
            var component = TableSet.RequestAvatarSpawn.Insert(Id);
            component.RequestTime = requestTime;
            component.Time = time;
            return component;
        }

        public void DelRequestAvatarSpawn()
        {
            TableSet.RequestAvatarSpawn.Delete(Id);
        }

        public RequestSpawnAmmoPowerUp AddRequestSpawnAmmoPowerUp()
        {
            return TableSet.RequestSpawnAmmoPowerUp.Insert(Id);
        }

        /// <summary>
        /// Time is an int and the stats id a uint; AddRequestSpawnBarrel takes the same
        /// time-then-id pair.
        /// </summary>
        public RequestSpawnAmmoPowerUp AddRequestSpawnAmmoPowerUp(int time, uint ammoPowerUpStatsId)
        {
            var component = TableSet.RequestSpawnAmmoPowerUp.Insert(Id);
            component.Time = time;
            component.AmmoPowerUpStatsId = ammoPowerUpStatsId;
            return component;
        }

        public void DelRequestSpawnAmmoPowerUp()
        {
            TableSet.RequestSpawnAmmoPowerUp.Delete(Id);
        }

        public RequestSpawnBarrel AddRequestSpawnBarrel()
        {
            return TableSet.RequestSpawnBarrel.Insert(Id);
        }

        /// <summary>
        /// Same layout as AddRequestSpawnAmmoPowerUp, but the id names barrel stats and the row
        /// goes to the RequestSpawnBarrel table.
        /// </summary>
        public RequestSpawnBarrel AddRequestSpawnBarrel(int time, uint barrelStatsId)
        {
            var component = TableSet.RequestSpawnBarrel.Insert(Id);
            component.Time = time;
            component.BarrelStatsId = barrelStatsId;
            return component;
        }

        public void DelRequestSpawnBarrel()
        {
            TableSet.RequestSpawnBarrel.Delete(Id);
        }

        public Score AddScore()
        {
            return TableSet.Score.Insert(Id);
        }

        /// <summary>
        /// All three counters are uint and are set in the order kills, deaths, assists; AddScore(4,
        /// 2, 1) stores Kills 4, Deaths 2 and Assists 1. Because they share a type, a misordered
        /// call still compiles.
        /// </summary>
        public Score AddScore(uint kills, uint deaths, uint assists)
        {
            var component = TableSet.Score.Insert(Id);
            component.Kills = kills;
            component.Deaths = deaths;
            component.Assists = assists;
            return component;
        }

        public void DelScore()
        {
            TableSet.Score.Delete(Id);
        }

        public SelectedWeaponSlot AddSelectedWeaponSlot()
        {
            return TableSet.SelectedWeaponSlot.Insert(Id);
        }

        public void DelSelectedWeaponSlot()
        {
            TableSet.SelectedWeaponSlot.Delete(Id);
        }

        public SelectingTarget AddSelectingTarget()
        {
            return TableSet.SelectingTarget.Insert(Id);
        }

        public void DelSelectingTarget()
        {
            TableSet.SelectingTarget.Delete(Id);
        }

        public Shield AddShield()
        {
            return TableSet.Shield.Insert(Id);
        }

        /// <summary>
        /// As in AddHealth, Ap is signed and Max unsigned with no clamping here; AddShield(50, 40)
        /// keeps Ap 50 above Max 40.
        /// </summary>
        public Shield AddShield(int ap, uint max)
        {
            var component = TableSet.Shield.Insert(Id);
            component.Ap = ap;
            component.Max = max;
            return component;
        }

        public void DelShield()
        {
            TableSet.Shield.Delete(Id);
        }

        public ShieldRegenerationEvent AddShieldRegenerationEvent()
        {
            return TableSet.ShieldRegenerationEvent.Insert(Id);
        }

        /// <summary>
        /// StartTime here is a uint, unlike the int start times of AddGrenadeExplosingTimer and
        /// AddTimerSlowingEffect. An int time must therefore be cast, and a negative one wraps in
        /// an unchecked cast.
        /// </summary>
        public ShieldRegenerationEvent AddShieldRegenerationEvent(uint startTime)
        {
            var component = TableSet.ShieldRegenerationEvent.Insert(Id);
            component.StartTime = startTime;
            return component;
        }

        public void DelShieldRegenerationEvent()
        {
            TableSet.ShieldRegenerationEvent.Delete(Id);
        }

        public ShootRequest AddShootRequest()
        {
            return TableSet.ShootRequest.Insert(Id);
        }

        public void DelShootRequest()
        {
            TableSet.ShootRequest.Delete(Id);
        }

        public Shot AddShot()
        {
            return TableSet.Shot.Insert(Id);
        }

        /// <summary>
        /// Takes two times of different types: shotTime is an int and shotPlayerWorldTime a uint.
        /// The shooter is stored as a uint id while the target is an Entity reference, so reaching
        /// the shooter's rows takes a lookup by id and reaching the target's does not.
        /// </summary>
        public Shot AddShot(int shotTime, Entity target, uint shooterId, bool isShooting, uint shotPlayerWorldTime)
        {
            var component = TableSet.Shot.Insert(Id);
            component.ShotTime = shotTime;
            component.Target = target;
            component.ShooterId = shooterId;
            component.IsShooting = isShooting;
            component.ShotPlayerWorldTime = shotPlayerWorldTime;
            return component;
        }

        public void DelShot()
        {
            TableSet.Shot.Delete(Id);
        }

        public ShotDamage AddShotDamage()
        {
            return TableSet.ShotDamage.Insert(Id);
        }

        public void DelShotDamage()
        {
            TableSet.ShotDamage.Delete(Id);
        }

        public ShotDamageAfflicted AddShotDamageAfflicted()
        {
            return TableSet.ShotDamageAfflicted.Insert(Id);
        }

        /// <summary>
        /// Both sourceId and entityId are uint, so a reversed call compiles and stores the source
        /// as EntityId.
        /// </summary>
        public ShotDamageAfflicted AddShotDamageAfflicted(uint sourceId, uint entityId)
        {
            var component = TableSet.ShotDamageAfflicted.Insert(Id);
            component.SourceId = sourceId;
            component.EntityId = entityId;
            return component;
        }

        public void DelShotDamageAfflicted()
        {
            TableSet.ShotDamageAfflicted.Delete(Id);
        }

        public ShotTarget AddShotTarget()
        {
            return TableSet.ShotTarget.Insert(Id);
        }

        /// <summary>
        /// Stores two Entity references and a HostilityLayer. targetEntity comes before shotEntity,
        /// and since both are Entity, the compiler does not catch them reversed.
        /// </summary>
        public ShotTarget AddShotTarget(Entity targetEntity, Entity shotEntity, HostilityLayer hostilityLayer)
        {
            var component = TableSet.ShotTarget.Insert(Id);
            component.TargetEntity = targetEntity;
            component.ShotEntity = shotEntity;
            component.HostilityLayer = hostilityLayer;
            return component;
        }

        public void DelShotTarget()
        {
            TableSet.ShotTarget.Delete(Id);
        }

        public SpawnAvatar AddSpawnAvatar()
        {
            return TableSet.SpawnAvatar.Insert(Id);
        }

        public void DelSpawnAvatar()
        {
            TableSet.SpawnAvatar.Delete(Id);
        }

        public SpawnInZone AddSpawnInZone()
        {
            return TableSet.SpawnInZone.Insert(Id);
        }

        public SpawnInZone AddSpawnInZone(uint teamId)
        {
            var component = TableSet.SpawnInZone.Insert(Id);
            component.TeamId = teamId;
            return component;
        }

        public void DelSpawnInZone()
        {
            TableSet.SpawnInZone.Delete(Id);
        }

        public StaticBurningEffect AddStaticBurningEffect()
        {
            return TableSet.StaticBurningEffect.Insert(Id);
        }

        /// <summary>
        /// Takes four values: uint target, owner and weapon ids with an int burningTick between
        /// them. targetId, ownerId and weaponId share a type, so only the caller keeps them in
        /// order; for example, AddStaticBurningEffect(t, o, 3, w) stores BurningTick 3.
        /// </summary>
        public StaticBurningEffect AddStaticBurningEffect(uint targetId, uint ownerId, int burningTick, uint weaponId)
        {
            var component = TableSet.StaticBurningEffect.Insert(Id);
            component.TargetId = targetId;
            component.OwnerId = ownerId;
            component.BurningTick = burningTick;
            component.WeaponId = weaponId;
            return component;
        }

        public void DelStaticBurningEffect()
        {
            TableSet.StaticBurningEffect.Delete(Id);
        }

        public StaticSlowingEffect AddStaticSlowingEffect()
        {
            return TableSet.StaticSlowingEffect.Insert(Id);
        }

        /// <summary>
        /// Takes a target id plus a float value stored unchanged. No range check is applied to
        /// value, so zero or negative values are kept too.
        /// </summary>
        public StaticSlowingEffect AddStaticSlowingEffect(uint targetId, float value)
        {
            var component = TableSet.StaticSlowingEffect.Insert(Id);
            component.TargetId = targetId;
            component.Value = value;
            return component;
        }

        public void DelStaticSlowingEffect()
        {
            TableSet.StaticSlowingEffect.Delete(Id);
        }

        public ThrowingGrenade AddThrowingGrenade()
        {
            return TableSet.ThrowingGrenade.Insert(Id);
        }

        public void DelThrowingGrenade()
        {
            TableSet.ThrowingGrenade.Delete(Id);
        }

        public ThrowingGrenadeRequest AddThrowingGrenadeRequest()
        {
            return TableSet.ThrowingGrenadeRequest.Insert(Id);
        }

        public void DelThrowingGrenadeRequest()
        {
            TableSet.ThrowingGrenadeRequest.Delete(Id);
        }

        public TimerBurningEffect AddTimerBurningEffect()
        {
            return TableSet.TimerBurningEffect.Insert(Id);
        }

        public void DelTimerBurningEffect()
        {
            TableSet.TimerBurningEffect.Delete(Id);
        }

        public TimerSlowingEffect AddTimerSlowingEffect()
        {
            return TableSet.TimerSlowingEffect.Insert(Id);
        }

        /// <summary>
        /// Stores startTime and finishTime as given, with no check that the finish is not before
        /// the start; AddTimerSlowingEffect(400, 100) is kept with FinishTime below StartTime.
        /// </summary>
        public TimerSlowingEffect AddTimerSlowingEffect(int startTime, int finishTime)
        {
            var component = TableSet.TimerSlowingEffect.Insert(Id);
            component.StartTime = startTime;
            component.FinishTime = finishTime;
            return component;
        }

        public void DelTimerSlowingEffect()
        {
            TableSet.TimerSlowingEffect.Delete(Id);
        }

        public Transform AddTransform()
        {
            return TableSet.Transform.Insert(Id);
        }

        /// <summary>
        /// Sets Position and Angle on the Transform row only; TransformExact, which takes the same
        /// two parameters, is a separate table and is left unchanged.
        /// </summary>
        public Transform AddTransform(Volatile.Vector2 position, float angle)
        {
            var component = TableSet.Transform.Insert(Id);
            component.Position = position;
            component.Angle = angle;
            return component;
        }

        public void DelTransform()
        {
            TableSet.Transform.Delete(Id);
        }

        public TransformExact AddTransformExact()
        {
            return TableSet.TransformExact.Insert(Id);
        }

        /// <summary>
        /// Mirrors AddTransform with identical parameters. Calling the wrong one compiles and
        /// writes the other table, so the method name is the only guard.
        /// </summary>
        public TransformExact AddTransformExact(Volatile.Vector2 position, float angle)
        {
            var component = TableSet.TransformExact.Insert(Id);
            component.Position = position;
            component.Angle = angle;
            return component;
        }

        public void DelTransformExact()
        {
            TableSet.TransformExact.Delete(Id);
        }

        public Weapon AddWeapon()
        {
            return TableSet.Weapon.Insert(Id);
        }

        /// <summary>
        /// Owner is stored as an Entity reference distinct from this entity, whose Id keys the
        /// Weapon row. Slot comes from RuleBook.WeaponSlot, and itemInstanceId is a plain uint.
        /// </summary>
        public Weapon AddWeapon(Entity owner, Aftermath.Common.RuleBook.WeaponSlot slot, uint itemInstanceId)
        {
            var component = TableSet.Weapon.Insert(Id);
            component.Owner = owner;
            component.Slot = slot;
            component.ItemInstanceId = itemInstanceId;
            return component;
        }

        public void DelWeapon()
        {
            TableSet.Weapon.Delete(Id);
        }

        public WeaponAmmo AddWeaponAmmo()
        {
            return TableSet.WeaponAmmo.Insert(Id);
        }

        /// <summary>
        /// Clip and reserve are signed and positional; AddWeaponAmmo(30, 90) stores 30 in the clip
        /// and 90 in reserve, and a reversed call compiles. Nothing here checks either value
        /// against any capacity.
        /// </summary>
        public WeaponAmmo AddWeaponAmmo(int ammoInClip, int ammoInReserve)
        {
            var component = TableSet.WeaponAmmo.Insert(Id);
            component.AmmoInClip = ammoInClip;
            component.AmmoInReserve = ammoInReserve;
            return component;
        }

        public void DelWeaponAmmo()
        {
            TableSet.WeaponAmmo.Delete(Id);
        }

        public WeaponCustomisation AddWeaponCustomisation()
        {
            return TableSet.WeaponCustomisation.Insert(Id);
        }

        public void DelWeaponCustomisation()
        {
            TableSet.WeaponCustomisation.Delete(Id);
        }

        public WeaponDamageChanging AddWeaponDamageChanging()
        {
            return TableSet.WeaponDamageChanging.Insert(Id);
        }

        /// <summary>
        /// Takes an int time, a float multiplier and a WeaponDamageChangeTrend from the Weapons
        /// namespace, all stored as given; the multiplier is not clamped.
        /// </summary>
        public WeaponDamageChanging AddWeaponDamageChanging(int time, float multiplier, Aftermath.Common.WorldState.Weapons.WeaponDamageChangeTrend trend)
        {
            var component = TableSet.WeaponDamageChanging.Insert(Id);
            component.Time = time;
            component.Multiplier = multiplier;
            component.Trend = trend;
            return component;
        }

        public void DelWeaponDamageChanging()
        {
            TableSet.WeaponDamageChanging.Delete(Id);
        }

        public WeaponDamageCharge AddWeaponDamageCharge()
        {
            return TableSet.WeaponDamageCharge.Insert(Id);
        }

        public void DelWeaponDamageCharge()
        {
            TableSet.WeaponDamageCharge.Delete(Id);
        }

        public WeaponDamageReduction AddWeaponDamageReduction()
        {
            return TableSet.WeaponDamageReduction.Insert(Id);
        }

        /// <summary>
        /// Both reductions are positional floats, so fromDistance and fromOrientation can be
        /// swapped without a compile error.
        /// </summary>
        public WeaponDamageReduction AddWeaponDamageReduction(float fromDistance, float fromOrientation)
        {
            var component = TableSet.WeaponDamageReduction.Insert(Id);
            component.FromDistance = fromDistance;
            component.FromOrientation = fromOrientation;
            return component;
        }

        public void DelWeaponDamageReduction()
        {
            TableSet.WeaponDamageReduction.Delete(Id);
        }

        public WeaponFloatingDamage AddWeaponFloatingDamage()
        {
            return TableSet.WeaponFloatingDamage.Insert(Id);
        }

        /// <summary>
        /// Takes only the multiplier, stored unchanged. WeaponFloatingDamage and
        /// WeaponDamageChanging both carry a Multiplier field, but in separate tables.
        /// </summary>
        public WeaponFloatingDamage AddWeaponFloatingDamage(float multiplier)
        {
            var component = TableSet.WeaponFloatingDamage.Insert(Id);
            component.Multiplier = multiplier;
            return component;
        }

        public void DelWeaponFloatingDamage()
        {
            TableSet.WeaponFloatingDamage.Delete(Id);
        }

        /// <summary>
        /// AddWeaponGetReady and the other weapon-state adders below each insert into their own
        /// table only. None of them deletes another state's row, so moving from one state to the
        /// next also needs the matching Del call.
        /// </summary>
        public WeaponGetReady AddWeaponGetReady()
        {
            return TableSet.WeaponGetReady.Insert(Id);
        }

        public void DelWeaponGetReady()
        {
            TableSet.WeaponGetReady.Delete(Id);
        }

        public WeaponHolstered AddWeaponHolstered()
        {
            return TableSet.WeaponHolstered.Insert(Id);
        }

        public void DelWeaponHolstered()
        {
            TableSet.WeaponHolstered.Delete(Id);
        }

        public WeaponHolstering AddWeaponHolstering()
        {
            return TableSet.WeaponHolstering.Insert(Id);
        }

        public void DelWeaponHolstering()
        {
            TableSet.WeaponHolstering.Delete(Id);
        }

        public WeaponLowered AddWeaponLowered()
        {
            return TableSet.WeaponLowered.Insert(Id);
        }

        public void DelWeaponLowered()
        {
            TableSet.WeaponLowered.Delete(Id);
        }

        public WeaponLowering AddWeaponLowering()
        {
            return TableSet.WeaponLowering.Insert(Id);
        }

        public void DelWeaponLowering()
        {
            TableSet.WeaponLowering.Delete(Id);
        }

        public WeaponPowershot AddWeaponPowershot()
        {
            return TableSet.WeaponPowershot.Insert(Id);
        }

        public void DelWeaponPowershot()
        {
            TableSet.WeaponPowershot.Delete(Id);
        }

        /// <summary>
        /// Adding WeaponReady does not remove WeaponRising, WeaponLowered or any other state row
        /// under this Id.
        /// </summary>
        public WeaponReady AddWeaponReady()
        {
            return TableSet.WeaponReady.Insert(Id);
        }

        public void DelWeaponReady()
        {
            TableSet.WeaponReady.Delete(Id);
        }

        public WeaponReloading AddWeaponReloading()
        {
            return TableSet.WeaponReloading.Insert(Id);
        }

        public void DelWeaponReloading()
        {
            TableSet.WeaponReloading.Delete(Id);
        }

        public WeaponRising AddWeaponRising()
        {
            return TableSet.WeaponRising.Insert(Id);
        }

        public void DelWeaponRising()
        {
            TableSet.WeaponRising.Delete(Id);
        }

        public WeaponShooting AddWeaponShooting()
        {
            return TableSet.WeaponShooting.Insert(Id);
        }

        public void DelWeaponShooting()
        {
            TableSet.WeaponShooting.Delete(Id);
        }

        public WeaponShotLastBullet AddWeaponShotLastBullet()
        {
            return TableSet.WeaponShotLastBullet.Insert(Id);
        }

        public void DelWeaponShotLastBullet()
        {
            TableSet.WeaponShotLastBullet.Delete(Id);
        }

        /// <summary>
        /// WeaponStats has only the parameterless adder, so its values are written on the returned
        /// component after insertion.
        /// </summary>
        public WeaponStats AddWeaponStats()
        {
            return TableSet.WeaponStats.Insert(Id);
        }

        public void DelWeaponStats()
        {
            TableSet.WeaponStats.Delete(Id);
        }

        public WeaponUnholstering AddWeaponUnholstering()
        {
            return TableSet.WeaponUnholstering.Insert(Id);
        }

        /// <summary>
        /// Last of the Del methods; like the others, it returns void and affects only its own
        /// table.
        /// </summary>
        public void DelWeaponUnholstering()
        {
            TableSet.WeaponUnholstering.Delete(Id);
        }

        #endregion
    }
}
