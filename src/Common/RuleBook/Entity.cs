/*
 * Gives a handle, made of an id and a TableSet, through which code reads, attaches and removes the
 * components of one entity, with one table in the set per component kind. Each read property
 * indexes the matching table with Id, each Add method calls that table's Insert with Id and
 * returns the result, and each Del method calls Delete with Id. Every operation therefore goes to
 * whichever TableSet and Id the handle holds at the moment of the call. Some Add overloads also
 * take field values and write them into the newly inserted component before returning it. Both
 * fields must be set before any member is used.
 */
using Aftermath.Common.WorldState;

namespace Aftermath.Common.RuleBook
{
    /// <summary>
    /// Holds no component data of its own: all state lives in the tables of TableSet. Copying this
    /// handle copies only the reference, never the components it reaches.
    /// </summary>
    public sealed class Entity
    {
        /// <summary>
        /// Key for every table lookup, insert and delete. Changing it after components are attached
        /// points the handle at another key's entries, and nothing here deletes the ones left under
        /// the old key.
        /// </summary>
        public uint Id;
        /// <summary>
        /// Component store used by every member. If it is null, each property and method throws a
        /// NullReferenceException when it dereferences it.
        /// </summary>
        public TableSet TableSet;

        /// <summary>
        /// Each read accessor indexes its table afresh with the current Id, so it reflects inserts
        /// and deletes made through any handle using the same table and key. What comes back when
        /// no entry exists is decided by the table's indexer, not here.
        /// </summary>
        public AmmoPowerUpStats AmmoPowerUpStats => TableSet.AmmoPowerUpStats[Id];
        public BeaconStats BeaconStats => TableSet.BeaconStats[Id];
        public BotDifficultyConfig BotDifficultyConfig => TableSet.BotDifficultyConfig[Id];
        public BotsCommonConfig BotsCommonConfig => TableSet.BotsCommonConfig[Id];
        public CharacterConfig CharacterConfig => TableSet.CharacterConfig[Id];
        public CharacterModifier CharacterModifier => TableSet.CharacterModifier[Id];
        public Class Class => TableSet.Class[Id];
        public Client Client => TableSet.Client[Id];
        public DebugCharacterInfo DebugCharacterInfo => TableSet.DebugCharacterInfo[Id];
        public EffectsConfig EffectsConfig => TableSet.EffectsConfig[Id];
        public ExplosiveBarrelStats ExplosiveBarrelStats => TableSet.ExplosiveBarrelStats[Id];
        public FloatingMessagesConfig FloatingMessagesConfig => TableSet.FloatingMessagesConfig[Id];
        public GrenadeConfig GrenadeConfig => TableSet.GrenadeConfig[Id];
        public InvisibilitySpotStats InvisibilitySpotStats => TableSet.InvisibilitySpotStats[Id];
        public ItemInstance ItemInstance => TableSet.ItemInstance[Id];
        public ItemType ItemType => TableSet.ItemType[Id];
        public ItemViewComponent ItemViewComponent => TableSet.ItemViewComponent[Id];
        public MapConfig MapConfig => TableSet.MapConfig[Id];
        public MatchConfig MatchConfig => TableSet.MatchConfig[Id];
        public MetaMatchOptions MetaMatchOptions => TableSet.MetaMatchOptions[Id];
        public PrecomputedColliderData PrecomputedColliderData => TableSet.PrecomputedColliderData[Id];
        public SpawnZone SpawnZone => TableSet.SpawnZone[Id];
        /// <summary>
        /// The table behind this accessor is named StaticBoxCollider while its element type is
        /// BoxCollider. StaticCircleCollider and CircleCollider on the next line follow the same
        /// pattern, so trace these by table name rather than by type.
        /// </summary>
        public BoxCollider StaticBoxCollider => TableSet.StaticBoxCollider[Id];
        public CircleCollider StaticCircleCollider => TableSet.StaticCircleCollider[Id];
        public Team Team => TableSet.Team[Id];
        public Transform Transform => TableSet.Transform[Id];
        public WeaponModifier WeaponModifier => TableSet.WeaponModifier[Id];

        /// <summary>
        /// The parameterless Add methods return whatever Insert produces for Id and set no fields.
        /// The caller fills the component in afterwards.
        /// </summary>
        public AmmoPowerUpStats AddAmmoPowerUpStats()
        {
            return TableSet.AmmoPowerUpStats.Insert(Id);
        }

        /// <summary>
        /// Inserts first and then assigns each argument onto the object Insert returned, so the
        /// values land on the component handed back. Example: AddAmmoPowerUpStats(slot, 0.5f,
        /// center, 1f, 10f, 30f) yields a component with AmmoCountPercent 0.5, StartSpawnTime 10
        /// and RespawnTime 30. No argument is range-checked.
        /// </summary>
        public AmmoPowerUpStats AddAmmoPowerUpStats(WeaponSlot ammoPowerUpType, float ammoCountPercent, Volatile.Vector2 center, float colliderRadius, float startSpawnTime, float respawnTime)
        {
            var c = TableSet.AmmoPowerUpStats.Insert(Id);
            c.AmmoPowerUpType = ammoPowerUpType;
            c.AmmoCountPercent = ammoCountPercent;
            c.Center = center;
            c.ColliderRadius = colliderRadius;
            c.StartSpawnTime = startSpawnTime;
            c.RespawnTime = respawnTime;
            return c;
        }

        /// <summary>
        /// The Del methods only forward Id to the table's Delete. Any behaviour when no entry
        /// exists for Id comes from Delete itself.
        /// </summary>
        public void DelAmmoPowerUpStats()
        {
            TableSet.AmmoPowerUpStats.Delete(Id);
        }

        public BeaconStats AddBeaconStats()
        {
            return TableSet.BeaconStats.Insert(Id);
        }

        /// <summary>
        /// captureTime is unsigned while center and radius are floating point. All four values are
        /// stored exactly as passed.
        /// </summary>
        public BeaconStats AddBeaconStats(string name, uint captureTime, Volatile.Vector2 center, float radius)
        {
            var c = TableSet.BeaconStats.Insert(Id);
            c.Name = name;
            c.CaptureTime = captureTime;
            c.Center = center;
            c.Radius = radius;
            return c;
        }

        public void DelBeaconStats()
        {
            TableSet.BeaconStats.Delete(Id);
        }

        public BotDifficultyConfig AddBotDifficultyConfig()
        {
            return TableSet.BotDifficultyConfig.Insert(Id);
        }

        public void DelBotDifficultyConfig()
        {
            TableSet.BotDifficultyConfig.Delete(Id);
        }

        public BotsCommonConfig AddBotsCommonConfig()
        {
            return TableSet.BotsCommonConfig.Insert(Id);
        }

        public void DelBotsCommonConfig()
        {
            TableSet.BotsCommonConfig.Delete(Id);
        }

        public CharacterConfig AddCharacterConfig()
        {
            return TableSet.CharacterConfig.Insert(Id);
        }

        public void DelCharacterConfig()
        {
            TableSet.CharacterConfig.Delete(Id);
        }

        public CharacterModifier AddCharacterModifier()
        {
            return TableSet.CharacterModifier.Insert(Id);
        }

        public void DelCharacterModifier()
        {
            TableSet.CharacterModifier.Delete(Id);
        }

        public Class AddClass()
        {
            return TableSet.Class.Insert(Id);
        }

        /// <summary>
        /// name and level are assigned as given; this method rejects neither a null name nor a
        /// negative level.
        /// </summary>
        public Class AddClass(string name, int level)
        {
            var c = TableSet.Class.Insert(Id);
            c.Name = name;
            c.Level = level;
            return c;
        }

        public void DelClass()
        {
            TableSet.Class.Delete(Id);
        }

        public Client AddClient()
        {
            return TableSet.Client.Insert(Id);
        }

        /// <summary>
        /// team is stored as an Entity handle rather than as a bare id. Reading the client's team
        /// later gives back whatever TableSet and Id that handle carries. className and level are
        /// plain values set alongside it.
        /// </summary>
        public Client AddClient(string accountName, string name, Entity team, string className, int level, bool isBot, uint botDifficulty)
        {
            var c = TableSet.Client.Insert(Id);
            c.AccountName = accountName;
            c.Name = name;
            c.Team = team;
            c.ClassName = className;
            c.Level = level;
            c.IsBot = isBot;
            c.BotDifficulty = botDifficulty;
            return c;
        }

        public void DelClient()
        {
            TableSet.Client.Delete(Id);
        }

        public DebugCharacterInfo AddDebugCharacterInfo()
        {
            return TableSet.DebugCharacterInfo.Insert(Id);
        }

        public void DelDebugCharacterInfo()
        {
            TableSet.DebugCharacterInfo.Delete(Id);
        }

        public EffectsConfig AddEffectsConfig()
        {
            return TableSet.EffectsConfig.Insert(Id);
        }

        public void DelEffectsConfig()
        {
            TableSet.EffectsConfig.Delete(Id);
        }

        public ExplosiveBarrelStats AddExplosiveBarrelStats()
        {
            return TableSet.ExplosiveBarrelStats.Insert(Id);
        }

        /// <summary>
        /// Sets center, collider radius and collider height in that order on the freshly inserted
        /// component and returns it.
        /// </summary>
        public ExplosiveBarrelStats AddExplosiveBarrelStats(Volatile.Vector2 center, float colliderRadius, float colliderHeight)
        {
            var c = TableSet.ExplosiveBarrelStats.Insert(Id);
            c.Center = center;
            c.ColliderRadius = colliderRadius;
            c.ColliderHeight = colliderHeight;
            return c;
        }

        public void DelExplosiveBarrelStats()
        {
            TableSet.ExplosiveBarrelStats.Delete(Id);
        }

        public FloatingMessagesConfig AddFloatingMessagesConfig()
        {
            return TableSet.FloatingMessagesConfig.Insert(Id);
        }

        public void DelFloatingMessagesConfig()
        {
            TableSet.FloatingMessagesConfig.Delete(Id);
        }

        public GrenadeConfig AddGrenadeConfig()
        {
            return TableSet.GrenadeConfig.Insert(Id);
        }

        public void DelGrenadeConfig()
        {
            TableSet.GrenadeConfig.Delete(Id);
        }

        public InvisibilitySpotStats AddInvisibilitySpotStats()
        {
            return TableSet.InvisibilitySpotStats.Insert(Id);
        }

        /// <summary>
        /// The radius parameter and field are spelled CollideRadius here, unlike the ColliderRadius
        /// used by the ammo and barrel components.
        /// </summary>
        public InvisibilitySpotStats AddInvisibilitySpotStats(Volatile.Vector2 center, float collideRadius)
        {
            var c = TableSet.InvisibilitySpotStats.Insert(Id);
            c.Center = center;
            c.CollideRadius = collideRadius;
            return c;
        }

        public void DelInvisibilitySpotStats()
        {
            TableSet.InvisibilitySpotStats.Delete(Id);
        }

        public ItemInstance AddItemInstance()
        {
            return TableSet.ItemInstance.Insert(Id);
        }

        /// <summary>
        /// owner and itemType are Entity handles, so the item refers to those entities by handle.
        /// The remaining arguments, perks included, are assigned as passed.
        /// </summary>
        public ItemInstance AddItemInstance(Entity owner, Entity itemType, int level, string icon, string rarity, int power, Aftermath.Common.WorldState.Weapons.ItemPerks perks)
        {
            var c = TableSet.ItemInstance.Insert(Id);
            c.Owner = owner;
            c.ItemType = itemType;
            c.Level = level;
            c.Icon = icon;
            c.Rarity = rarity;
            c.Power = power;
            c.Perks = perks;
            return c;
        }

        public void DelItemInstance()
        {
            TableSet.ItemInstance.Delete(Id);
        }

        public ItemType AddItemType()
        {
            return TableSet.ItemType.Insert(Id);
        }

        public ItemType AddItemType(string name, string slotName)
        {
            var c = TableSet.ItemType.Insert(Id);
            c.Name = name;
            c.SlotName = slotName;
            return c;
        }

        public void DelItemType()
        {
            TableSet.ItemType.Delete(Id);
        }

        public ItemViewComponent AddItemViewComponent()
        {
            return TableSet.ItemViewComponent.Insert(Id);
        }

        /// <summary>
        /// itemInstance is an Entity handle, which lets this view component refer to another
        /// entity. name and model are plain strings.
        /// </summary>
        public ItemViewComponent AddItemViewComponent(Entity itemInstance, string name, string model)
        {
            var c = TableSet.ItemViewComponent.Insert(Id);
            c.ItemInstance = itemInstance;
            c.Name = name;
            c.Model = model;
            return c;
        }

        public void DelItemViewComponent()
        {
            TableSet.ItemViewComponent.Delete(Id);
        }

        public MapConfig AddMapConfig()
        {
            return TableSet.MapConfig.Insert(Id);
        }

        public void DelMapConfig()
        {
            TableSet.MapConfig.Delete(Id);
        }

        public MatchConfig AddMatchConfig()
        {
            return TableSet.MatchConfig.Insert(Id);
        }

        public void DelMatchConfig()
        {
            TableSet.MatchConfig.Delete(Id);
        }

        public MetaMatchOptions AddMetaMatchOptions()
        {
            return TableSet.MetaMatchOptions.Insert(Id);
        }

        public void DelMetaMatchOptions()
        {
            TableSet.MetaMatchOptions.Delete(Id);
        }

        public PrecomputedColliderData AddPrecomputedColliderData()
        {
            return TableSet.PrecomputedColliderData.Insert(Id);
        }

        /// <summary>
        /// vertices is an array and is assigned by reference. Later changes to the caller's array
        /// are therefore visible through the component, and the caller must not reuse that array
        /// for other data.
        /// </summary>
        public PrecomputedColliderData AddPrecomputedColliderData(Volatile.Vector2 axis1, Volatile.Vector2 axis2, Volatile.Vector2[] vertices)
        {
            var c = TableSet.PrecomputedColliderData.Insert(Id);
            c.Axis1 = axis1;
            c.Axis2 = axis2;
            c.Vertices = vertices;
            return c;
        }

        public void DelPrecomputedColliderData()
        {
            TableSet.PrecomputedColliderData.Delete(Id);
        }

        public SpawnZone AddSpawnZone()
        {
            return TableSet.SpawnZone.Insert(Id);
        }

        /// <summary>
        /// team is stored as an Entity handle. The position field is spelled Centre here, while the
        /// other components use Center.
        /// </summary>
        public SpawnZone AddSpawnZone(Entity team, Volatile.Vector2 centre, Volatile.Vector2 size)
        {
            var c = TableSet.SpawnZone.Insert(Id);
            c.Team = team;
            c.Centre = centre;
            c.Size = size;
            return c;
        }

        public void DelSpawnZone()
        {
            TableSet.SpawnZone.Delete(Id);
        }

        public BoxCollider AddStaticBoxCollider()
        {
            return TableSet.StaticBoxCollider.Insert(Id);
        }

        /// <summary>
        /// size is a 2D extent and height a separate float; both are set after Insert and before
        /// the component is returned.
        /// </summary>
        public BoxCollider AddStaticBoxCollider(Volatile.Vector2 size, float height)
        {
            var c = TableSet.StaticBoxCollider.Insert(Id);
            c.Size = size;
            c.Height = height;
            return c;
        }

        public void DelStaticBoxCollider()
        {
            TableSet.StaticBoxCollider.Delete(Id);
        }

        public CircleCollider AddStaticCircleCollider()
        {
            return TableSet.StaticCircleCollider.Insert(Id);
        }

        /// <summary>
        /// Same shape as the box variant, with a single radius in place of a 2D size.
        /// </summary>
        public CircleCollider AddStaticCircleCollider(float radius, float height)
        {
            var c = TableSet.StaticCircleCollider.Insert(Id);
            c.Radius = radius;
            c.Height = height;
            return c;
        }

        public void DelStaticCircleCollider()
        {
            TableSet.StaticCircleCollider.Delete(Id);
        }

        public Team AddTeam()
        {
            return TableSet.Team.Insert(Id);
        }

        public void DelTeam()
        {
            TableSet.Team.Delete(Id);
        }

        public Transform AddTransform()
        {
            return TableSet.Transform.Insert(Id);
        }

        /// <summary>
        /// position and angle are written onto the inserted transform as given; this method applies
        /// no normalisation to the angle.
        /// </summary>
        public Transform AddTransform(Volatile.Vector2 position, float angle)
        {
            var c = TableSet.Transform.Insert(Id);
            c.Position = position;
            c.Angle = angle;
            return c;
        }

        public void DelTransform()
        {
            TableSet.Transform.Delete(Id);
        }

        public WeaponModifier AddWeaponModifier()
        {
            return TableSet.WeaponModifier.Insert(Id);
        }

        public void DelWeaponModifier()
        {
            TableSet.WeaponModifier.Delete(Id);
        }
    }
}
