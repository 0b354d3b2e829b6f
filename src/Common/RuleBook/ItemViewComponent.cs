/*
 * Links a model and name string to an item-instance entity for one TableSet entry. DifferForPack
 * and == compare the entity reference by Id. Copy re-resolves that reference in the target
 * TableSet, so the copy points at the target set's entity with the same Id.
 */
namespace Aftermath.Common.RuleBook {
  public sealed class ItemViewComponent : global::Aftermath.Common.ECS.IComponent {
    public global::Aftermath.Common.RuleBook.Entity ItemInstance;
    public global::System.String Model;
    public global::System.String Name;
    /// <summary>
    /// Reset clears the reference and both strings to null.
    /// </summary>
    public void Reset() {
      this.ItemInstance = default(global::Aftermath.Common.RuleBook.Entity);
      this.Model = default(global::System.String);
      this.Name = default(global::System.String);
    }
    public static bool DifferForPack(ItemViewComponent c1, ItemViewComponent c2) {
      bool c1Null;
      bool c2Null;
      // Presence must match first; Ids are compared only when both sides hold a reference, so two
      // null references are never dereferenced.
      c1Null = c1.ItemInstance == null;
      c2Null = c2.ItemInstance == null;
      if (c1Null != c2Null) { return true; }
      if (!c1Null && c1.ItemInstance.Id != c2.ItemInstance.Id) { return true; }
      if (c1.Model != c2.Model) { return true; }
      if (c1.Name != c2.Name) { return true; }
      return false;
    }
    public override int GetHashCode() { return base.GetHashCode(); }
    public override bool Equals(object obj) {
      return obj is ItemViewComponent && (ItemViewComponent)obj == this;
    }
    public static void Copy(global::Aftermath.Common.RuleBook.TableSet from, global::Aftermath.Common.RuleBook.TableSet to, uint id) {
      ItemViewComponent fromComponent = from[id].ItemViewComponent;
      if (fromComponent == null) {
        to[id].DelItemViewComponent();
        return;
      }
      ItemViewComponent toComponent = to[id].ItemViewComponent ?? to[id].AddItemViewComponent();
      // to[Id] looks up the entity with the same Id in the target set; the source's ItemInstance
      // entity itself is not stored.
      toComponent.ItemInstance = fromComponent.ItemInstance == null ? null : to[fromComponent.ItemInstance.Id];
      toComponent.Model = fromComponent.Model;
      toComponent.Name = fromComponent.Name;
    }
    public static bool operator==(ItemViewComponent a, ItemViewComponent b) {
      if ((object)a == null && (object)b == null) { return true; }
      if ((object)a == null && (object)b != null) { return false; }
      if ((object)a != null && (object)b == null) { return false; }
      // A mismatch in nullness fails, both null passes, and when both are set only the Ids are
      // compared.
      if (a.ItemInstance == null && b.ItemInstance != null) { return false; }
      if (a.ItemInstance != null && b.ItemInstance == null) { return false; }
      if (a.ItemInstance != null && b.ItemInstance != null && a.ItemInstance.Id != b.ItemInstance.Id) { return false; }
      if (a.Model != b.Model) { return false; }
      if (a.Name != b.Name) { return false; }
      return true;
    }

    public static bool operator!=(ItemViewComponent a, ItemViewComponent b) { return !(a == b); }
  }
}
