/*
 * Stores entities as two parallel arrays, one of ids kept in ascending order and one of pooled
 * Entity objects, with one Table per component type built from the shared Pools. CreateEntity
 * inserts an id at its sorted place, and the indexer finds an id by binary search. Copy mirrors
 * another set's ids and then every table. DeleteEmptyEntities counts each entity's components
 * across all tables and drops the entities that have none. Every component id has to belong to a
 * stored entity, because DeleteEmptyEntities indexes directly by the search result.
 */
using System;
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.RuleBook
{
    /// <summary>
    /// The rule book's entity store: one table per component type, and the sorted ids of the
    /// entities that hold them.
    /// </summary>
    public sealed partial class TableSet
    {
        public sealed partial class Packer
        {
            /// <summary>
            /// Bits each section of a pack took.
            /// </summary>
            public struct Stats
            {
                /// <summary>
                /// Has one field per table of the outer TableSet, in the same order as the table
                /// fields, plus Entities for the id list.
                /// </summary>
                public int Entities;
                public int AmmoPowerUpStats;
                public int BeaconStats;
                public int BotDifficultyConfig;
                public int BotsCommonConfig;
                public int CharacterConfig;
                public int CharacterModifier;
                public int Class;
                public int Client;
                public int DebugCharacterInfo;
                public int EffectsConfig;
                public int ExplosiveBarrelStats;
                public int FloatingMessagesConfig;
                public int GrenadeConfig;
                public int InvisibilitySpotStats;
                public int ItemInstance;
                public int ItemType;
                public int ItemViewComponent;
                public int MapConfig;
                public int MatchConfig;
                public int MetaMatchOptions;
                public int PrecomputedColliderData;
                public int SpawnZone;
                public int StaticBoxCollider;
                public int StaticCircleCollider;
                public int Team;
                public int Transform;
                public int WeaponModifier;
            }

            public Packer()
            {
            }
        }

        /// <summary>
        /// CreateEntity() hands out this id and then increments it. It starts at 1, and Copy
        /// overwrites it with the source's value.
        /// </summary>
        public uint NextId = 1;

        /// <summary>
        /// The constructor wires each table to its own pool and to three enumerators from Pools.
        /// The per-component Copy methods reach these tables through the public fields.
        /// </summary>
        public Table<AmmoPowerUpStats> AmmoPowerUpStats;
        public Table<BeaconStats> BeaconStats;
        public Table<BotDifficultyConfig> BotDifficultyConfig;
        public Table<BotsCommonConfig> BotsCommonConfig;
        public Table<CharacterConfig> CharacterConfig;
        public Table<CharacterModifier> CharacterModifier;
        public Table<Class> Class;
        public Table<Client> Client;
        public Table<DebugCharacterInfo> DebugCharacterInfo;
        public Table<EffectsConfig> EffectsConfig;
        public Table<ExplosiveBarrelStats> ExplosiveBarrelStats;
        public Table<FloatingMessagesConfig> FloatingMessagesConfig;
        public Table<GrenadeConfig> GrenadeConfig;
        public Table<InvisibilitySpotStats> InvisibilitySpotStats;
        public Table<ItemInstance> ItemInstance;
        public Table<ItemType> ItemType;
        public Table<ItemViewComponent> ItemViewComponent;
        public Table<MapConfig> MapConfig;
        public Table<MatchConfig> MatchConfig;
        public Table<MetaMatchOptions> MetaMatchOptions;
        public Table<PrecomputedColliderData> PrecomputedColliderData;
        public Table<SpawnZone> SpawnZone;
        /// <summary>
        /// The static collider tables hold the WorldState collider types, and their pools are named
        /// BoxCollider and CircleCollider rather than after the table.
        /// </summary>
        public Table<WorldState.BoxCollider> StaticBoxCollider;
        public Table<WorldState.CircleCollider> StaticCircleCollider;
        public Table<Team> Team;
        public Table<WorldState.Transform> Transform;
        public Table<WeaponModifier> WeaponModifier;

        /// <summary>
        /// Ten bits store values from 0 to 1023.
        /// </summary>
        private const int EntityCountBits = 10;

        /// <summary>
        /// Counts the live slots at the front of the two arrays below; slots past it are not read
        /// as entities.
        /// </summary>
        private int _entityCount = 0;
        /// <summary>
        /// The ids are ascending over the first _entityCount slots, which BinarySearch needs, and
        /// _entityData[i] is the Entity for _entityIds[i]. Both arrays start with room for 2000
        /// entries and grow by 16 in CreateEntity.
        /// </summary>
        private uint[] _entityIds = new uint[2000];
        private Entity[] _entityData = new Entity[2000];

        /// <summary>
        /// The shared pools supply table storage, Entity objects and the EntityUseCount scratch
        /// array.
        /// </summary>
        private readonly Pools _pools;

        public TableSet(Pools pools)
        {
            // The pools must be stored before the tables below are built from them.
            _pools = pools;

            AmmoPowerUpStats = new Table<AmmoPowerUpStats>(_pools.AmmoPowerUpStats, _pools.AmmoPowerUpStatsKeyValEnumerator, _pools.AmmoPowerUpStatsIdEnumerator, _pools.AmmoPowerUpStatsComponentEnumerator);
            BeaconStats = new Table<BeaconStats>(_pools.BeaconStats, _pools.BeaconStatsKeyValEnumerator, _pools.BeaconStatsIdEnumerator, _pools.BeaconStatsComponentEnumerator);
            BotDifficultyConfig = new Table<BotDifficultyConfig>(_pools.BotDifficultyConfig, _pools.BotDifficultyConfigKeyValEnumerator, _pools.BotDifficultyConfigIdEnumerator, _pools.BotDifficultyConfigComponentEnumerator);
            BotsCommonConfig = new Table<BotsCommonConfig>(_pools.BotsCommonConfig, _pools.BotsCommonConfigKeyValEnumerator, _pools.BotsCommonConfigIdEnumerator, _pools.BotsCommonConfigComponentEnumerator);
            CharacterConfig = new Table<CharacterConfig>(_pools.CharacterConfig, _pools.CharacterConfigKeyValEnumerator, _pools.CharacterConfigIdEnumerator, _pools.CharacterConfigComponentEnumerator);
            CharacterModifier = new Table<CharacterModifier>(_pools.CharacterModifier, _pools.CharacterModifierKeyValEnumerator, _pools.CharacterModifierIdEnumerator, _pools.CharacterModifierComponentEnumerator);
            Class = new Table<Class>(_pools.Class, _pools.ClassKeyValEnumerator, _pools.ClassIdEnumerator, _pools.ClassComponentEnumerator);
            Client = new Table<Client>(_pools.Client, _pools.ClientKeyValEnumerator, _pools.ClientIdEnumerator, _pools.ClientComponentEnumerator);
            DebugCharacterInfo = new Table<DebugCharacterInfo>(_pools.DebugCharacterInfo, _pools.DebugCharacterInfoKeyValEnumerator, _pools.DebugCharacterInfoIdEnumerator, _pools.DebugCharacterInfoComponentEnumerator);
            EffectsConfig = new Table<EffectsConfig>(_pools.EffectsConfig, _pools.EffectsConfigKeyValEnumerator, _pools.EffectsConfigIdEnumerator, _pools.EffectsConfigComponentEnumerator);
            ExplosiveBarrelStats = new Table<ExplosiveBarrelStats>(_pools.ExplosiveBarrelStats, _pools.ExplosiveBarrelStatsKeyValEnumerator, _pools.ExplosiveBarrelStatsIdEnumerator, _pools.ExplosiveBarrelStatsComponentEnumerator);
            FloatingMessagesConfig = new Table<FloatingMessagesConfig>(_pools.FloatingMessagesConfig, _pools.FloatingMessagesConfigKeyValEnumerator, _pools.FloatingMessagesConfigIdEnumerator, _pools.FloatingMessagesConfigComponentEnumerator);
            GrenadeConfig = new Table<GrenadeConfig>(_pools.GrenadeConfig, _pools.GrenadeConfigKeyValEnumerator, _pools.GrenadeConfigIdEnumerator, _pools.GrenadeConfigComponentEnumerator);
            InvisibilitySpotStats = new Table<InvisibilitySpotStats>(_pools.InvisibilitySpotStats, _pools.InvisibilitySpotStatsKeyValEnumerator, _pools.InvisibilitySpotStatsIdEnumerator, _pools.InvisibilitySpotStatsComponentEnumerator);
            ItemInstance = new Table<ItemInstance>(_pools.ItemInstance, _pools.ItemInstanceKeyValEnumerator, _pools.ItemInstanceIdEnumerator, _pools.ItemInstanceComponentEnumerator);
            ItemType = new Table<ItemType>(_pools.ItemType, _pools.ItemTypeKeyValEnumerator, _pools.ItemTypeIdEnumerator, _pools.ItemTypeComponentEnumerator);
            ItemViewComponent = new Table<ItemViewComponent>(_pools.ItemViewComponent, _pools.ItemViewComponentKeyValEnumerator, _pools.ItemViewComponentIdEnumerator, _pools.ItemViewComponentComponentEnumerator);
            MapConfig = new Table<MapConfig>(_pools.MapConfig, _pools.MapConfigKeyValEnumerator, _pools.MapConfigIdEnumerator, _pools.MapConfigComponentEnumerator);
            MatchConfig = new Table<MatchConfig>(_pools.MatchConfig, _pools.MatchConfigKeyValEnumerator, _pools.MatchConfigIdEnumerator, _pools.MatchConfigComponentEnumerator);
            MetaMatchOptions = new Table<MetaMatchOptions>(_pools.MetaMatchOptions, _pools.MetaMatchOptionsKeyValEnumerator, _pools.MetaMatchOptionsIdEnumerator, _pools.MetaMatchOptionsComponentEnumerator);
            PrecomputedColliderData = new Table<PrecomputedColliderData>(_pools.PrecomputedColliderData, _pools.PrecomputedColliderDataKeyValEnumerator, _pools.PrecomputedColliderDataIdEnumerator, _pools.PrecomputedColliderDataComponentEnumerator);
            SpawnZone = new Table<SpawnZone>(_pools.SpawnZone, _pools.SpawnZoneKeyValEnumerator, _pools.SpawnZoneIdEnumerator, _pools.SpawnZoneComponentEnumerator);
            StaticBoxCollider = new Table<WorldState.BoxCollider>(_pools.BoxCollider, _pools.BoxColliderKeyValEnumerator, _pools.BoxColliderIdEnumerator, _pools.BoxColliderComponentEnumerator);
            StaticCircleCollider = new Table<WorldState.CircleCollider>(_pools.CircleCollider, _pools.CircleColliderKeyValEnumerator, _pools.CircleColliderIdEnumerator, _pools.CircleColliderComponentEnumerator);
            Team = new Table<Team>(_pools.Team, _pools.TeamKeyValEnumerator, _pools.TeamIdEnumerator, _pools.TeamComponentEnumerator);
            Transform = new Table<WorldState.Transform>(_pools.Transform, _pools.TransformKeyValEnumerator, _pools.TransformIdEnumerator, _pools.TransformComponentEnumerator);
            WeaponModifier = new Table<WeaponModifier>(_pools.WeaponModifier, _pools.WeaponModifierKeyValEnumerator, _pools.WeaponModifierIdEnumerator, _pools.WeaponModifierComponentEnumerator);
        }

        public void Copy(TableSet ts2)
        {
            // Copying a set onto itself would change nothing, so the method returns at once.
            if (this == ts2) return;
            NextId = ts2.NextId;

            // After this call the loop writes into _entityData[i] for every i below
            // ts2._entityCount, so those slots must hold Entity objects.
            DiscardAndResizeEntities(ts2._entityCount);

            // The source's Entity objects are not shared; only their ids are written into this
            // set's entries.
            for (var i = 0; i < ts2._entityCount; i++)
            {
                _entityData[i].Id = ts2._entityIds[i];
            }
            // The byte count is the id count times 4, because each uint takes 4 bytes, so 3 ids
            // copy 12 bytes. The ids stay sorted because the source's ids are sorted.
            Buffer.BlockCopy(ts2._entityIds, 0, _entityIds, 0, ts2._entityCount * 4);

            // The component copies run after the id list is in place, so any lookup of these ids
            // in this set during those copies finds an entity.
            CopyAmmoPowerUpStats(ts2);
            CopyBeaconStats(ts2);
            CopyBotDifficultyConfig(ts2);
            CopyBotsCommonConfig(ts2);
            CopyCharacterConfig(ts2);
            CopyCharacterModifier(ts2);
            CopyClass(ts2);
            CopyClient(ts2);
            CopyDebugCharacterInfo(ts2);
            CopyEffectsConfig(ts2);
            CopyExplosiveBarrelStats(ts2);
            CopyFloatingMessagesConfig(ts2);
            CopyGrenadeConfig(ts2);
            CopyInvisibilitySpotStats(ts2);
            CopyItemInstance(ts2);
            CopyItemType(ts2);
            CopyItemViewComponent(ts2);
            CopyMapConfig(ts2);
            CopyMatchConfig(ts2);
            CopyMetaMatchOptions(ts2);
            CopyPrecomputedColliderData(ts2);
            CopySpawnZone(ts2);
            CopyStaticBoxCollider(ts2);
            CopyStaticCircleCollider(ts2);
            CopyTeam(ts2);
            CopyTransform(ts2);
            CopyWeaponModifier(ts2);
        }

        /// <summary>
        /// Drops every entity that no table holds a component of.
        /// </summary>
        public void DeleteEmptyEntities()
        {
            // EntityUseCount is a shared scratch array with one counter per entity slot. A new
            // array comes zeroed with 64 spare slots; otherwise only the first _entityCount
            // counters are cleared, since later slots are never read.
            if (_entityCount > _pools.EntityUseCount.Length)
            {
                _pools.EntityUseCount = new uint[_entityCount + 64];
            }
            else
            {
                Array.Clear(_pools.EntityUseCount, 0, _entityCount);
            }
            // When the passes finish, arr[i] holds the number of tables that hold a component for
            // the entity at index i.
            uint[] arr = _pools.EntityUseCount;

            // Each lookup must find its id. A component whose entity is not in the list gives a
            // negative index, and the increment then throws IndexOutOfRangeException. This holds
            // even when the count is zero.
            foreach (var id in AmmoPowerUpStats.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in BeaconStats.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in BotDifficultyConfig.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in BotsCommonConfig.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in CharacterConfig.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in CharacterModifier.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in Class.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in Client.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in DebugCharacterInfo.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in EffectsConfig.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            // There is one pass per table, 27 in all, matching the table fields. A table added to
            // the set needs a pass here, or its entities would be counted as empty and released.
            foreach (var id in ExplosiveBarrelStats.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in FloatingMessagesConfig.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in GrenadeConfig.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in InvisibilitySpotStats.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in ItemInstance.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in ItemType.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in ItemViewComponent.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            // An entity with components in several tables gets one count per table, so a Transform
            // plus a Team gives 2. Only a count of zero matters below.
            foreach (var id in MapConfig.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in MatchConfig.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in MetaMatchOptions.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in PrecomputedColliderData.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in SpawnZone.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in StaticBoxCollider.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in StaticCircleCollider.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in Team.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in Transform.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }
            foreach (var id in WeaponModifier.ComponentIds)
            {
                arr[_entityIds.BinarySearch(_entityCount, id)]++;
            }

            // Compacts both arrays in place: r reads every slot and w marks the next kept slot, so
            // the kept entities stay in sorted order. For example, ids [3,5,8] with counts [0,2,1]
            // release entity 3 and leave [5,8] with a count of 2.
            var w = 0;
            for (var r = 0; r < _entityCount; r++)
            {
                if (arr[r] == 0)
                {
                    // An entity with no components goes back to the pool and is not copied
                    // forward.
                    _pools.Entity.Release(_entityData[r]);
                }
                else
                {
                    _entityIds[w] = _entityIds[r];
                    _entityData[w] = _entityData[r];
                    w++;
                }
            }
            // Slots from w on still hold their previous references but now fall outside the count.
            _entityCount = w;
        }

        public Entity this[uint id]
        {
            get
            {
                // The search covers only the first _entityCount ids. An id that is not present
                // gives a negative result, and the indexer then returns null.
                int idx = _entityIds.BinarySearch(_entityCount, id);
                if (idx < 0) return null;
                return _entityData[idx];
            }
        }

        public Entity CreateEntity()
        {
            // This is a post-increment: with NextId at 1, the entity gets id 1 and NextId becomes
            // 2. If that id already exists, the existing entity is returned and the id is still
            // used up.
            var id = NextId++;
            return CreateEntity(id);
        }

        public Entity CreateEntity(uint id)
        {
            // An id that is already present returns its existing Entity, so creating the same id
            // twice yields one entity.
            int idx = _entityIds.BinarySearch(_entityCount, id);
            if (idx >= 0) return _entityData[idx];
            // A miss yields the bitwise complement of the insertion point, and ~ turns it back
            // into that index.
            idx = ~idx;

            // When the arrays are full, both are replaced by arrays with 16 more slots, and the
            // old contents are copied around a one-slot gap at idx.
            if (_entityCount == _entityIds.Length)
            {
                var oldEntityIds = _entityIds;
                var oldEntityData = _entityData;
                _entityIds = new uint[_entityCount + 16];
                _entityData = new Entity[_entityCount + 16];
                Buffer.BlockCopy(oldEntityIds, 0, _entityIds, 0, idx * 4);
                // The ids from idx on move one slot right. Byte offsets are element indices times
                // 4.
                Buffer.BlockCopy(oldEntityIds, idx * 4, _entityIds, (idx + 1) * 4, (_entityCount - idx) * 4);
                Array.Copy(oldEntityData, _entityData, idx);
                Array.Copy(oldEntityData, idx, _entityData, idx + 1, _entityCount - idx);
            }
            else
            {
                // When there is room, the entries from idx on shift one slot right inside the same
                // arrays, and Buffer.BlockCopy and Array.Copy both handle the overlap. For
                // example, with ids [2,5,9] and id 7, idx is 2, id 9 moves to slot 3, and id 7
                // goes into slot 2.
                Buffer.BlockCopy(_entityIds, idx * 4, _entityIds, (idx + 1) * 4, (_entityCount - idx) * 4);
                Array.Copy(_entityData, idx, _entityData, idx + 1, _entityCount - idx);
            }

            var entity = _pools.Entity.Get();

            // The entity keeps a reference back to this set along with its id.
            entity.TableSet = this;
            entity.Id = id;

            _entityIds[idx] = id;
            _entityData[idx] = entity;

            // The count rises only after the new entry is written into the gap, so the sorted run
            // stays whole.
            _entityCount++;

            return entity;
        }
    }
}
