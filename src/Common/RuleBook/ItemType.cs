/*
 * Holds a Name and SlotName string pair as a TableSet component. Reset, Copy between TableSets,
 * and the change and equality tests all work on both strings, compared by value.
 */
namespace Aftermath.Common.RuleBook {
  public sealed class ItemType : global::Aftermath.Common.ECS.IComponent {
    public global::System.String Name;
    public global::System.String SlotName;
    public void Reset() {
      // Reset leaves both strings null, not empty; a null and an empty string are unequal under
      // both comparisons.
      this.Name = default(global::System.String);
      this.SlotName = default(global::System.String);
    }
    public static bool DifferForPack(ItemType c1, ItemType c2) {
      if (c1.Name != c2.Name) { return true; }
      if (c1.SlotName != c2.SlotName) { return true; }
      return false;
    }
    public override int GetHashCode() { return base.GetHashCode(); }
    public override bool Equals(object obj) {
      return obj is ItemType && (ItemType)obj == this;
    }
    public static void Copy(global::Aftermath.Common.RuleBook.TableSet from, global::Aftermath.Common.RuleBook.TableSet to, uint id) {
      ItemType fromComponent = from[id].ItemType;
      // A missing source component removes the target's; otherwise the target's is reused or added
      // and both strings are copied.
      if (fromComponent == null) {
        to[id].DelItemType();
        return;
      }
      ItemType toComponent = to[id].ItemType ?? to[id].AddItemType();
      toComponent.Name = fromComponent.Name;
      toComponent.SlotName = fromComponent.SlotName;
    }
    public static bool operator==(ItemType a, ItemType b) {
      // Two null components are equal.
      if ((object)a == null && (object)b == null) { return true; }
      if ((object)a == null && (object)b != null) { return false; }
      if ((object)a != null && (object)b == null) { return false; }
      if (a.Name != b.Name) { return false; }
      if (a.SlotName != b.SlotName) { return false; }
      return true;
    }

    public static bool operator!=(ItemType a, ItemType b) { return !(a == b); }
  }
}
