/*
 * Describes one item entity: icon and rarity strings, level and power, perks, and references to an
 * item-type entity and an owner entity. DifferForPack and == compare entity references by Id
 * rather than by object identity. Copy re-points those references at the entities with the same Id
 * in the target TableSet. With no float fields, DifferForPack and == test the same fields in the
 * same way.
 */
namespace Aftermath.Common.RuleBook {
  public sealed class ItemInstance : global::Aftermath.Common.ECS.IComponent {
    public global::System.String Icon;
    public global::Aftermath.Common.RuleBook.Entity ItemType;
    public global::System.Int32 Level;
    public global::Aftermath.Common.RuleBook.Entity Owner;
    public global::Aftermath.Common.WorldState.Weapons.ItemPerks Perks;
    public global::System.Int32 Power;
    public global::System.String Rarity;
    public void Reset() {
      this.Icon = default(global::System.String);
      this.ItemType = default(global::Aftermath.Common.RuleBook.Entity);
      this.Level = 0;
      this.Owner = default(global::Aftermath.Common.RuleBook.Entity);
      this.Perks = default(global::Aftermath.Common.WorldState.Weapons.ItemPerks);
      this.Power = 0;
      this.Rarity = default(global::System.String);
    }
    public static bool DifferForPack(ItemInstance c1, ItemInstance c2) {
      if (c1.Icon != c2.Icon) { return true; }
      bool c1Null;
      bool c2Null;
      // A null reference on exactly one side counts as a change. When both are null the Id check
      // is skipped, and when both are set only the Ids matter.
      c1Null = c1.ItemType == null;
      c2Null = c2.ItemType == null;
      if (c1Null != c2Null) { return true; }
      if (!c1Null && c1.ItemType.Id != c2.ItemType.Id) { return true; }
      if (c1.Level != c2.Level) { return true; }
      c1Null = c1.Owner == null;
      c2Null = c2.Owner == null;
      if (c1Null != c2Null) { return true; }
      if (!c1Null && c1.Owner.Id != c2.Owner.Id) { return true; }
      // Perks are compared with whatever != the ItemPerks type defines.
      if (c1.Perks != c2.Perks) { return true; }
      if (c1.Power != c2.Power) { return true; }
      if (c1.Rarity != c2.Rarity) { return true; }
      return false;
    }
    public override int GetHashCode() { return base.GetHashCode(); }
    public override bool Equals(object obj) {
      return obj is ItemInstance && (ItemInstance)obj == this;
    }
    public static void Copy(global::Aftermath.Common.RuleBook.TableSet from, global::Aftermath.Common.RuleBook.TableSet to, uint id) {
      ItemInstance fromComponent = from[id].ItemInstance;
      if (fromComponent == null) {
        to[id].DelItemInstance();
        return;
      }
      ItemInstance toComponent = to[id].ItemInstance ?? to[id].AddItemInstance();
      toComponent.Icon = fromComponent.Icon;
      // Resolves the reference through the target TableSet by Id, so the copy points at the
      // target's entity rather than the source's; a null reference stays null.
      toComponent.ItemType = fromComponent.ItemType == null ? null : to[fromComponent.ItemType.Id];
      toComponent.Level = fromComponent.Level;
      toComponent.Owner = fromComponent.Owner == null ? null : to[fromComponent.Owner.Id];
      toComponent.Perks = fromComponent.Perks;
      toComponent.Power = fromComponent.Power;
      toComponent.Rarity = fromComponent.Rarity;
    }
    public static bool operator==(ItemInstance a, ItemInstance b) {
      if ((object)a == null && (object)b == null) { return true; }
      if ((object)a == null && (object)b != null) { return false; }
      if ((object)a != null && (object)b == null) { return false; }
      // String fields are compared by value with string ==, so two distinct string instances
      // holding the same text match.
      if (a.Icon != b.Icon) { return false; }
      // Entity references match when both are null or both point to entities with the same Id,
      // even if the Entity objects belong to different TableSets.
      if (a.ItemType == null && b.ItemType != null) { return false; }
      if (a.ItemType != null && b.ItemType == null) { return false; }
      if (a.ItemType != null && b.ItemType != null && a.ItemType.Id != b.ItemType.Id) { return false; }
      if (a.Level != b.Level) { return false; }
      if (a.Owner == null && b.Owner != null) { return false; }
      if (a.Owner != null && b.Owner == null) { return false; }
      if (a.Owner != null && b.Owner != null && a.Owner.Id != b.Owner.Id) { return false; }
      if (a.Perks != b.Perks) { return false; }
      if (a.Power != b.Power) { return false; }
      if (a.Rarity != b.Rarity) { return false; }
      return true;
    }

    public static bool operator!=(ItemInstance a, ItemInstance b) { return !(a == b); }
  }
}
