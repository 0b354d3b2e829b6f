/*
 * Holds one flag, GrenadesEnabled, as a TableSet component. Reset sets it false, Copy mirrors it
 * between TableSets, and DifferForPack and == compare it exactly.
 */
namespace Aftermath.Common.RuleBook {
  public sealed class MetaMatchOptions : global::Aftermath.Common.ECS.IComponent {
    public global::System.Boolean GrenadesEnabled;
    public void Reset() {
      this.GrenadesEnabled = false;
    }
    public static bool DifferForPack(MetaMatchOptions c1, MetaMatchOptions c2) {
      if (c1.GrenadesEnabled != c2.GrenadesEnabled) { return true; }
      return false;
    }
    public override int GetHashCode() { return base.GetHashCode(); }
    public override bool Equals(object obj) {
      return obj is MetaMatchOptions && (MetaMatchOptions)obj == this;
    }
    public static void Copy(global::Aftermath.Common.RuleBook.TableSet from, global::Aftermath.Common.RuleBook.TableSet to, uint id) {
      MetaMatchOptions fromComponent = from[id].MetaMatchOptions;
      // A source entity without this component has the target's removed; otherwise the target's is
      // reused or added and the flag is copied.
      if (fromComponent == null) {
        to[id].DelMetaMatchOptions();
        return;
      }
      MetaMatchOptions toComponent = to[id].MetaMatchOptions ?? to[id].AddMetaMatchOptions();
      toComponent.GrenadesEnabled = fromComponent.GrenadesEnabled;
    }
    public static bool operator==(MetaMatchOptions a, MetaMatchOptions b) {
      // Null references are handled before the flag is read: two nulls are equal, while one null
      // and one non-null are not.
      if ((object)a == null && (object)b == null) { return true; }
      if ((object)a == null && (object)b != null) { return false; }
      if ((object)a != null && (object)b == null) { return false; }
      if (a.GrenadesEnabled != b.GrenadesEnabled) { return false; }
      return true;
    }

    public static bool operator!=(MetaMatchOptions a, MetaMatchOptions b) { return !(a == b); }
  }
}
