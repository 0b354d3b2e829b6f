/*
 * Copies component tables from another TableSet into this one, grows or shrinks the pooled entity
 * array, holds the per-type object pools, and provides the string-collection and pack entry points
 * of the nested Packer. Each table-copy method first calls CopyIds on this set's table with the
 * matching table of ts2, then walks both tables' ComponentValues in lockstep and hands each pair
 * to a two-argument overload of the same name. DiscardAndResizeEntities takes Entity objects from
 * and returns them to the shared Pools.Entity pool, and sets each new entity's TableSet back to
 * this set. Packer.AddStrings registers the string fields of several tables in a StringIntMap, and
 * the short NaiveFullPack overload forwards to the full one with a private stats field.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Aftermath.Common.ECS;
using Aftermath.Common.Packer;
using Aftermath.Common.Utils;
using Aftermath.Common.WorldState;

namespace Aftermath.Common.RuleBook
{
  public sealed partial class TableSet
  {
    /// <summary>
    /// Copies ts2's PrecomputedColliderData table into this set's table. CopyIds runs first so that
    /// this table holds ts2's ids before values are copied. The pairing of values then depends on
    /// both ComponentValues sequences running in the same order, so the n-th component here meets
    /// the n-th component of ts2.
    /// </summary>
    private void CopyPrecomputedColliderData(TableSet ts2)
    {
      PrecomputedColliderData.CopyIds(ts2.PrecomputedColliderData);
      // This set's enumerator is driven by hand so that one foreach over ts2 can advance both
      // sequences together; the using block disposes it once the loop ends.
      using (var it1 = PrecomputedColliderData.ComponentValues.GetEnumerator())
      {
        foreach (var c2 in ts2.PrecomputedColliderData.ComponentValues)
        {
          // MoveNext must be called before Current is read on each pass. This keeps it1 exactly
          // one step per ts2 value, so the pairs stay aligned.
          it1.MoveNext();
          // The overload takes this set's component first and ts2's component second.
          CopyPrecomputedColliderData(it1.Current, c2);
        }
      }
    }
    /// <summary>
    /// Same pattern as CopyPrecomputedColliderData, for the SpawnZone table: ids first, then values
    /// copied pair by pair in enumeration order.
    /// </summary>
    private void CopySpawnZone(TableSet ts2)
    {
      SpawnZone.CopyIds(ts2.SpawnZone);
      using (var it1 = SpawnZone.ComponentValues.GetEnumerator())
      {
        foreach (var c2 in ts2.SpawnZone.ComponentValues)
        {
          it1.MoveNext();
          CopySpawnZone(it1.Current, c2);
        }
      }
    }
    /// <summary>
    /// Same ids-then-values pattern, applied to the StaticBoxCollider table.
    /// </summary>
    private void CopyStaticBoxCollider(TableSet ts2)
    {
      StaticBoxCollider.CopyIds(ts2.StaticBoxCollider);
      using (var it1 = StaticBoxCollider.ComponentValues.GetEnumerator())
      {
        foreach (var c2 in ts2.StaticBoxCollider.ComponentValues)
        {
          it1.MoveNext();
          CopyStaticBoxCollider(it1.Current, c2);
        }
      }
    }
    /// <summary>
    /// Same ids-then-values pattern, applied to the StaticCircleCollider table.
    /// </summary>
    private void CopyStaticCircleCollider(TableSet ts2)
    {
      StaticCircleCollider.CopyIds(ts2.StaticCircleCollider);
      using (var it1 = StaticCircleCollider.ComponentValues.GetEnumerator())
      {
        foreach (var c2 in ts2.StaticCircleCollider.ComponentValues)
        {
          it1.MoveNext();
          CopyStaticCircleCollider(it1.Current, c2);
        }
      }
    }
    /// <summary>
    /// Unlike the other Copy methods here, only the ids of the Team table are copied. No
    /// per-component pass follows.
    /// </summary>
    private void CopyTeam(TableSet ts2)
    {
      Team.CopyIds(ts2.Team);
    }
    /// <summary>
    /// Same ids-then-values pattern, applied to the Transform table.
    /// </summary>
    private void CopyTransform(TableSet ts2)
    {
      Transform.CopyIds(ts2.Transform);
      using (var it1 = Transform.ComponentValues.GetEnumerator())
      {
        foreach (var c2 in ts2.Transform.ComponentValues)
        {
          it1.MoveNext();
          CopyTransform(it1.Current, c2);
        }
      }
    }
    /// <summary>
    /// Same ids-then-values pattern, applied to the WeaponModifier table.
    /// </summary>
    private void CopyWeaponModifier(TableSet ts2)
    {
      WeaponModifier.CopyIds(ts2.WeaponModifier);
      using (var it1 = WeaponModifier.ComponentValues.GetEnumerator())
      {
        foreach (var c2 in ts2.WeaponModifier.ComponentValues)
        {
          it1.MoveNext();
          CopyWeaponModifier(it1.Current, c2);
        }
      }
    }
    /// <summary>
    /// Sets the live entity count to size. Shrinking releases the entities above the new count back
    /// to the pool. Growing fetches new entities from the pool, and widens the arrays first if they
    /// are too small. Example: with _entityCount 5, size 3 releases indices 3 and 4. With
    /// _entityCount 5 and arrays of length 8, size 10 allocates arrays of length 10, copies 5
    /// entity references, then fetches entities for indices 5 to 9. If size equals _entityCount,
    /// neither loop runs.
    /// </summary>
    private void DiscardAndResizeEntities(int size)
    {
      if (size < _entityCount)
      {
        // Released entities keep their slots in _entityData. The count set at the end is what
        // marks them as no longer live.
        for (int i = size; i < _entityCount; i++)
          _pools.Entity.Release(_entityData[i]);
      }
      else
      {
        // Capacity is judged by _entityIds.Length, and both arrays are replaced together. The new
        // arrays are exactly size long, with no spare room.
        if (_entityIds.Length < size)
        {
          // The old entity array is held so its live references can be moved into the replacement.
          var oldEntityData = _entityData;
          _entityIds = new uint[size];
          _entityData = new Entity[size];
          // Only entity references up to the old count are carried over. _entityIds becomes a
          // fresh zero-filled array, and no previous id values are copied into it.
          Array.Copy(oldEntityData, _entityData, _entityCount);
        }
        for (int i = _entityCount; i < size; i++)
        {
          // Each added slot takes an object from the shared Entity pool rather than a new
          // allocation here.
          _entityData[i] = _pools.Entity.Get();
          // The back-reference is set every time, because a pooled object may still point at
          // whichever set used it last.
          _entityData[i].TableSet = this;
        }
      }
      // The count is updated in both branches, so it always ends equal to size.
      _entityCount = size;
    }
    /// <summary>
    /// Groups the object pools a TableSet draws from: one Entity pool, a pool per component type,
    /// and for each component table three enumerator pools (key/value, id and component). The
    /// number passed to each Pool constructor is 300 for Entity and SpawnZone and 0 for every other
    /// pool.
    /// </summary>
    public sealed class Pools
    {
      /// <summary>
      /// Source and sink of the Entity objects that DiscardAndResizeEntities hands out and
      /// releases.
      /// </summary>
      public Pool<Entity> Entity = new Pool<Entity>(300);
      public uint[] EntityUseCount = new uint[1024];
      public Pool<AmmoPowerUpStats> AmmoPowerUpStats = new Pool<AmmoPowerUpStats>(0);
      /// <summary>
      /// The enumerator pools follow one naming rule: component name plus KeyValEnumerator,
      /// IdEnumerator or ComponentEnumerator, each typed by the nested enumerator of ECS.Table for
      /// that component.
      /// </summary>
      public Pool<ECS.Table<AmmoPowerUpStats>.EnumeratorKeyVal> AmmoPowerUpStatsKeyValEnumerator = new Pool<ECS.Table<AmmoPowerUpStats>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<AmmoPowerUpStats>.EnumeratorId> AmmoPowerUpStatsIdEnumerator = new Pool<ECS.Table<AmmoPowerUpStats>.EnumeratorId>(0);
      public Pool<ECS.Table<AmmoPowerUpStats>.EnumeratorComponent> AmmoPowerUpStatsComponentEnumerator = new Pool<ECS.Table<AmmoPowerUpStats>.EnumeratorComponent>(0);
      public Pool<BeaconStats> BeaconStats = new Pool<BeaconStats>(0);
      public Pool<ECS.Table<BeaconStats>.EnumeratorKeyVal> BeaconStatsKeyValEnumerator = new Pool<ECS.Table<BeaconStats>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<BeaconStats>.EnumeratorId> BeaconStatsIdEnumerator = new Pool<ECS.Table<BeaconStats>.EnumeratorId>(0);
      public Pool<ECS.Table<BeaconStats>.EnumeratorComponent> BeaconStatsComponentEnumerator = new Pool<ECS.Table<BeaconStats>.EnumeratorComponent>(0);
      public Pool<BotDifficultyConfig> BotDifficultyConfig = new Pool<BotDifficultyConfig>(0);
      public Pool<ECS.Table<BotDifficultyConfig>.EnumeratorKeyVal> BotDifficultyConfigKeyValEnumerator = new Pool<ECS.Table<BotDifficultyConfig>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<BotDifficultyConfig>.EnumeratorId> BotDifficultyConfigIdEnumerator = new Pool<ECS.Table<BotDifficultyConfig>.EnumeratorId>(0);
      public Pool<ECS.Table<BotDifficultyConfig>.EnumeratorComponent> BotDifficultyConfigComponentEnumerator = new Pool<ECS.Table<BotDifficultyConfig>.EnumeratorComponent>(0);
      public Pool<BotsCommonConfig> BotsCommonConfig = new Pool<BotsCommonConfig>(0);
      public Pool<ECS.Table<BotsCommonConfig>.EnumeratorKeyVal> BotsCommonConfigKeyValEnumerator = new Pool<ECS.Table<BotsCommonConfig>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<BotsCommonConfig>.EnumeratorId> BotsCommonConfigIdEnumerator = new Pool<ECS.Table<BotsCommonConfig>.EnumeratorId>(0);
      public Pool<ECS.Table<BotsCommonConfig>.EnumeratorComponent> BotsCommonConfigComponentEnumerator = new Pool<ECS.Table<BotsCommonConfig>.EnumeratorComponent>(0);
      public Pool<CharacterConfig> CharacterConfig = new Pool<CharacterConfig>(0);
      public Pool<ECS.Table<CharacterConfig>.EnumeratorKeyVal> CharacterConfigKeyValEnumerator = new Pool<ECS.Table<CharacterConfig>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<CharacterConfig>.EnumeratorId> CharacterConfigIdEnumerator = new Pool<ECS.Table<CharacterConfig>.EnumeratorId>(0);
      public Pool<ECS.Table<CharacterConfig>.EnumeratorComponent> CharacterConfigComponentEnumerator = new Pool<ECS.Table<CharacterConfig>.EnumeratorComponent>(0);
      public Pool<CharacterModifier> CharacterModifier = new Pool<CharacterModifier>(0);
      public Pool<ECS.Table<CharacterModifier>.EnumeratorKeyVal> CharacterModifierKeyValEnumerator = new Pool<ECS.Table<CharacterModifier>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<CharacterModifier>.EnumeratorId> CharacterModifierIdEnumerator = new Pool<ECS.Table<CharacterModifier>.EnumeratorId>(0);
      public Pool<ECS.Table<CharacterModifier>.EnumeratorComponent> CharacterModifierComponentEnumerator = new Pool<ECS.Table<CharacterModifier>.EnumeratorComponent>(0);
      public Pool<Class> Class = new Pool<Class>(0);
      public Pool<ECS.Table<Class>.EnumeratorKeyVal> ClassKeyValEnumerator = new Pool<ECS.Table<Class>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<Class>.EnumeratorId> ClassIdEnumerator = new Pool<ECS.Table<Class>.EnumeratorId>(0);
      public Pool<ECS.Table<Class>.EnumeratorComponent> ClassComponentEnumerator = new Pool<ECS.Table<Class>.EnumeratorComponent>(0);
      public Pool<Client> Client = new Pool<Client>(0);
      public Pool<ECS.Table<Client>.EnumeratorKeyVal> ClientKeyValEnumerator = new Pool<ECS.Table<Client>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<Client>.EnumeratorId> ClientIdEnumerator = new Pool<ECS.Table<Client>.EnumeratorId>(0);
      public Pool<ECS.Table<Client>.EnumeratorComponent> ClientComponentEnumerator = new Pool<ECS.Table<Client>.EnumeratorComponent>(0);
      public Pool<DebugCharacterInfo> DebugCharacterInfo = new Pool<DebugCharacterInfo>(0);
      public Pool<ECS.Table<DebugCharacterInfo>.EnumeratorKeyVal> DebugCharacterInfoKeyValEnumerator = new Pool<ECS.Table<DebugCharacterInfo>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<DebugCharacterInfo>.EnumeratorId> DebugCharacterInfoIdEnumerator = new Pool<ECS.Table<DebugCharacterInfo>.EnumeratorId>(0);
      public Pool<ECS.Table<DebugCharacterInfo>.EnumeratorComponent> DebugCharacterInfoComponentEnumerator = new Pool<ECS.Table<DebugCharacterInfo>.EnumeratorComponent>(0);
      public Pool<EffectsConfig> EffectsConfig = new Pool<EffectsConfig>(0);
      public Pool<ECS.Table<EffectsConfig>.EnumeratorKeyVal> EffectsConfigKeyValEnumerator = new Pool<ECS.Table<EffectsConfig>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<EffectsConfig>.EnumeratorId> EffectsConfigIdEnumerator = new Pool<ECS.Table<EffectsConfig>.EnumeratorId>(0);
      public Pool<ECS.Table<EffectsConfig>.EnumeratorComponent> EffectsConfigComponentEnumerator = new Pool<ECS.Table<EffectsConfig>.EnumeratorComponent>(0);
      public Pool<ExplosiveBarrelStats> ExplosiveBarrelStats = new Pool<ExplosiveBarrelStats>(0);
      public Pool<ECS.Table<ExplosiveBarrelStats>.EnumeratorKeyVal> ExplosiveBarrelStatsKeyValEnumerator = new Pool<ECS.Table<ExplosiveBarrelStats>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<ExplosiveBarrelStats>.EnumeratorId> ExplosiveBarrelStatsIdEnumerator = new Pool<ECS.Table<ExplosiveBarrelStats>.EnumeratorId>(0);
      public Pool<ECS.Table<ExplosiveBarrelStats>.EnumeratorComponent> ExplosiveBarrelStatsComponentEnumerator = new Pool<ECS.Table<ExplosiveBarrelStats>.EnumeratorComponent>(0);
      public Pool<FloatingMessagesConfig> FloatingMessagesConfig = new Pool<FloatingMessagesConfig>(0);
      public Pool<ECS.Table<FloatingMessagesConfig>.EnumeratorKeyVal> FloatingMessagesConfigKeyValEnumerator = new Pool<ECS.Table<FloatingMessagesConfig>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<FloatingMessagesConfig>.EnumeratorId> FloatingMessagesConfigIdEnumerator = new Pool<ECS.Table<FloatingMessagesConfig>.EnumeratorId>(0);
      public Pool<ECS.Table<FloatingMessagesConfig>.EnumeratorComponent> FloatingMessagesConfigComponentEnumerator = new Pool<ECS.Table<FloatingMessagesConfig>.EnumeratorComponent>(0);
      public Pool<GrenadeConfig> GrenadeConfig = new Pool<GrenadeConfig>(0);
      public Pool<ECS.Table<GrenadeConfig>.EnumeratorKeyVal> GrenadeConfigKeyValEnumerator = new Pool<ECS.Table<GrenadeConfig>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<GrenadeConfig>.EnumeratorId> GrenadeConfigIdEnumerator = new Pool<ECS.Table<GrenadeConfig>.EnumeratorId>(0);
      public Pool<ECS.Table<GrenadeConfig>.EnumeratorComponent> GrenadeConfigComponentEnumerator = new Pool<ECS.Table<GrenadeConfig>.EnumeratorComponent>(0);
      public Pool<InvisibilitySpotStats> InvisibilitySpotStats = new Pool<InvisibilitySpotStats>(0);
      public Pool<ECS.Table<InvisibilitySpotStats>.EnumeratorKeyVal> InvisibilitySpotStatsKeyValEnumerator = new Pool<ECS.Table<InvisibilitySpotStats>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<InvisibilitySpotStats>.EnumeratorId> InvisibilitySpotStatsIdEnumerator = new Pool<ECS.Table<InvisibilitySpotStats>.EnumeratorId>(0);
      public Pool<ECS.Table<InvisibilitySpotStats>.EnumeratorComponent> InvisibilitySpotStatsComponentEnumerator = new Pool<ECS.Table<InvisibilitySpotStats>.EnumeratorComponent>(0);
      public Pool<ItemInstance> ItemInstance = new Pool<ItemInstance>(0);
      public Pool<ECS.Table<ItemInstance>.EnumeratorKeyVal> ItemInstanceKeyValEnumerator = new Pool<ECS.Table<ItemInstance>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<ItemInstance>.EnumeratorId> ItemInstanceIdEnumerator = new Pool<ECS.Table<ItemInstance>.EnumeratorId>(0);
      public Pool<ECS.Table<ItemInstance>.EnumeratorComponent> ItemInstanceComponentEnumerator = new Pool<ECS.Table<ItemInstance>.EnumeratorComponent>(0);
      public Pool<ItemType> ItemType = new Pool<ItemType>(0);
      public Pool<ECS.Table<ItemType>.EnumeratorKeyVal> ItemTypeKeyValEnumerator = new Pool<ECS.Table<ItemType>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<ItemType>.EnumeratorId> ItemTypeIdEnumerator = new Pool<ECS.Table<ItemType>.EnumeratorId>(0);
      public Pool<ECS.Table<ItemType>.EnumeratorComponent> ItemTypeComponentEnumerator = new Pool<ECS.Table<ItemType>.EnumeratorComponent>(0);
      public Pool<ItemViewComponent> ItemViewComponent = new Pool<ItemViewComponent>(0);
      public Pool<ECS.Table<ItemViewComponent>.EnumeratorKeyVal> ItemViewComponentKeyValEnumerator = new Pool<ECS.Table<ItemViewComponent>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<ItemViewComponent>.EnumeratorId> ItemViewComponentIdEnumerator = new Pool<ECS.Table<ItemViewComponent>.EnumeratorId>(0);
      public Pool<ECS.Table<ItemViewComponent>.EnumeratorComponent> ItemViewComponentComponentEnumerator = new Pool<ECS.Table<ItemViewComponent>.EnumeratorComponent>(0);
      public Pool<MapConfig> MapConfig = new Pool<MapConfig>(0);
      public Pool<ECS.Table<MapConfig>.EnumeratorKeyVal> MapConfigKeyValEnumerator = new Pool<ECS.Table<MapConfig>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<MapConfig>.EnumeratorId> MapConfigIdEnumerator = new Pool<ECS.Table<MapConfig>.EnumeratorId>(0);
      public Pool<ECS.Table<MapConfig>.EnumeratorComponent> MapConfigComponentEnumerator = new Pool<ECS.Table<MapConfig>.EnumeratorComponent>(0);
      public Pool<MatchConfig> MatchConfig = new Pool<MatchConfig>(0);
      public Pool<ECS.Table<MatchConfig>.EnumeratorKeyVal> MatchConfigKeyValEnumerator = new Pool<ECS.Table<MatchConfig>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<MatchConfig>.EnumeratorId> MatchConfigIdEnumerator = new Pool<ECS.Table<MatchConfig>.EnumeratorId>(0);
      public Pool<ECS.Table<MatchConfig>.EnumeratorComponent> MatchConfigComponentEnumerator = new Pool<ECS.Table<MatchConfig>.EnumeratorComponent>(0);
      public Pool<MetaMatchOptions> MetaMatchOptions = new Pool<MetaMatchOptions>(0);
      public Pool<ECS.Table<MetaMatchOptions>.EnumeratorKeyVal> MetaMatchOptionsKeyValEnumerator = new Pool<ECS.Table<MetaMatchOptions>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<MetaMatchOptions>.EnumeratorId> MetaMatchOptionsIdEnumerator = new Pool<ECS.Table<MetaMatchOptions>.EnumeratorId>(0);
      public Pool<ECS.Table<MetaMatchOptions>.EnumeratorComponent> MetaMatchOptionsComponentEnumerator = new Pool<ECS.Table<MetaMatchOptions>.EnumeratorComponent>(0);
      public Pool<PrecomputedColliderData> PrecomputedColliderData = new Pool<PrecomputedColliderData>(0);
      public Pool<ECS.Table<PrecomputedColliderData>.EnumeratorKeyVal> PrecomputedColliderDataKeyValEnumerator = new Pool<ECS.Table<PrecomputedColliderData>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<PrecomputedColliderData>.EnumeratorId> PrecomputedColliderDataIdEnumerator = new Pool<ECS.Table<PrecomputedColliderData>.EnumeratorId>(0);
      public Pool<ECS.Table<PrecomputedColliderData>.EnumeratorComponent> PrecomputedColliderDataComponentEnumerator = new Pool<ECS.Table<PrecomputedColliderData>.EnumeratorComponent>(0);
      public Pool<SpawnZone> SpawnZone = new Pool<SpawnZone>(300);
      public Pool<ECS.Table<SpawnZone>.EnumeratorKeyVal> SpawnZoneKeyValEnumerator = new Pool<ECS.Table<SpawnZone>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<SpawnZone>.EnumeratorId> SpawnZoneIdEnumerator = new Pool<ECS.Table<SpawnZone>.EnumeratorId>(0);
      public Pool<ECS.Table<SpawnZone>.EnumeratorComponent> SpawnZoneComponentEnumerator = new Pool<ECS.Table<SpawnZone>.EnumeratorComponent>(0);
      /// <summary>
      /// The collider and Transform pools name their component types through WorldState explicitly.
      /// These types come from WorldState rather than from this namespace.
      /// </summary>
      public Pool<WorldState.BoxCollider> BoxCollider = new Pool<WorldState.BoxCollider>(0);
      public Pool<ECS.Table<WorldState.BoxCollider>.EnumeratorKeyVal> BoxColliderKeyValEnumerator = new Pool<ECS.Table<WorldState.BoxCollider>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<WorldState.BoxCollider>.EnumeratorId> BoxColliderIdEnumerator = new Pool<ECS.Table<WorldState.BoxCollider>.EnumeratorId>(0);
      public Pool<ECS.Table<WorldState.BoxCollider>.EnumeratorComponent> BoxColliderComponentEnumerator = new Pool<ECS.Table<WorldState.BoxCollider>.EnumeratorComponent>(0);
      public Pool<WorldState.CircleCollider> CircleCollider = new Pool<WorldState.CircleCollider>(0);
      public Pool<ECS.Table<WorldState.CircleCollider>.EnumeratorKeyVal> CircleColliderKeyValEnumerator = new Pool<ECS.Table<WorldState.CircleCollider>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<WorldState.CircleCollider>.EnumeratorId> CircleColliderIdEnumerator = new Pool<ECS.Table<WorldState.CircleCollider>.EnumeratorId>(0);
      public Pool<ECS.Table<WorldState.CircleCollider>.EnumeratorComponent> CircleColliderComponentEnumerator = new Pool<ECS.Table<WorldState.CircleCollider>.EnumeratorComponent>(0);
      public Pool<Team> Team = new Pool<Team>(0);
      public Pool<ECS.Table<Team>.EnumeratorKeyVal> TeamKeyValEnumerator = new Pool<ECS.Table<Team>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<Team>.EnumeratorId> TeamIdEnumerator = new Pool<ECS.Table<Team>.EnumeratorId>(0);
      public Pool<ECS.Table<Team>.EnumeratorComponent> TeamComponentEnumerator = new Pool<ECS.Table<Team>.EnumeratorComponent>(0);
      public Pool<WorldState.Transform> Transform = new Pool<WorldState.Transform>(0);
      public Pool<ECS.Table<WorldState.Transform>.EnumeratorKeyVal> TransformKeyValEnumerator = new Pool<ECS.Table<WorldState.Transform>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<WorldState.Transform>.EnumeratorId> TransformIdEnumerator = new Pool<ECS.Table<WorldState.Transform>.EnumeratorId>(0);
      public Pool<ECS.Table<WorldState.Transform>.EnumeratorComponent> TransformComponentEnumerator = new Pool<ECS.Table<WorldState.Transform>.EnumeratorComponent>(0);
      public Pool<WeaponModifier> WeaponModifier = new Pool<WeaponModifier>(0);
      public Pool<ECS.Table<WeaponModifier>.EnumeratorKeyVal> WeaponModifierKeyValEnumerator = new Pool<ECS.Table<WeaponModifier>.EnumeratorKeyVal>(0);
      public Pool<ECS.Table<WeaponModifier>.EnumeratorId> WeaponModifierIdEnumerator = new Pool<ECS.Table<WeaponModifier>.EnumeratorId>(0);
      public Pool<ECS.Table<WeaponModifier>.EnumeratorComponent> WeaponModifierComponentEnumerator = new Pool<ECS.Table<WeaponModifier>.EnumeratorComponent>(0);
    }
    public sealed partial class Packer
    {
      /// <summary>
      /// Passed by ref to the full NaiveFullPack overload when a caller does not ask for stats. Any
      /// stats that overload writes therefore land in this one field, which later such calls reuse.
      /// </summary>
      private Stats dummyStat;
      private int _entityBits;
      private List<uint> _addIds = new List<uint>();
      private List<int> _delIndices = new List<int>();
      private List<int> _updIndices = new List<int>();

      /// <summary>
      /// Registers string fields in the map by calling AddString once per field per component. It
      /// visits tables in a fixed order (BeaconStats, Class, Client, ItemInstance, ItemType,
      /// ItemViewComponent, MapConfig, MatchConfig), so the same data always produces the same
      /// sequence of calls. Tables not listed here contribute no strings.
      /// </summary>
      public static void AddStrings(TableSet ts, StringIntMap stringIntMap)
      {
        foreach (var c1 in ts.BeaconStats.ComponentValues)
        {
          stringIntMap.AddString(c1.Name);
        }
        foreach (var c1 in ts.Class.ComponentValues)
        {
          stringIntMap.AddString(c1.Name);
        }
        // Client is the only table here that contributes three string fields per component.
        foreach (var c1 in ts.Client.ComponentValues)
        {
          stringIntMap.AddString(c1.AccountName);
          stringIntMap.AddString(c1.ClassName);
          stringIntMap.AddString(c1.Name);
        }
        // ItemInstance, ItemType and ItemViewComponent each contribute two fields per component.
        foreach (var c1 in ts.ItemInstance.ComponentValues)
        {
          stringIntMap.AddString(c1.Icon);
          stringIntMap.AddString(c1.Rarity);
        }
        foreach (var c1 in ts.ItemType.ComponentValues)
        {
          stringIntMap.AddString(c1.Name);
          stringIntMap.AddString(c1.SlotName);
        }
        foreach (var c1 in ts.ItemViewComponent.ComponentValues)
        {
          stringIntMap.AddString(c1.Model);
          stringIntMap.AddString(c1.Name);
        }
        foreach (var c1 in ts.MapConfig.ComponentValues)
        {
          stringIntMap.AddString(c1.MapName);
        }
        foreach (var c1 in ts.MatchConfig.ComponentValues)
        {
          stringIntMap.AddString(c1.GameId);
        }
      }
      /// <summary>
      /// Convenience overload for callers that do not collect stats. It forwards with the shared
      /// dummyStat field, and passes stringIntMap through unchanged, including null when it is
      /// omitted.
      /// </summary>
      public void NaiveFullPack(TableSet ts, BitPacker p, StringIntMap stringIntMap = null)
      {
        NaiveFullPack(ts, p, ref dummyStat, stringIntMap);
      }
    }
  }
}
