/*
 * Holds a map name, two navigation clamp coordinates and a grid size as a TableSet component. Copy
 * carries all four fields across TableSets, but DifferForPack and == look only at MapName.
 */
namespace Aftermath.Common.RuleBook {
  public sealed class MapConfig : global::Aftermath.Common.ECS.IComponent {
    public global::System.String MapName;
    public global::System.Single MapNavigationClampPositionX;
    public global::System.Single MapNavigationClampPositionY;
    public global::System.Single NavigationGridSize;
    public void Reset() {
      this.MapName = default(global::System.String);
      this.MapNavigationClampPositionX = 0F;
      this.MapNavigationClampPositionY = 0F;
      this.NavigationGridSize = 0F;
    }
    /// <summary>
    /// Only MapName is compared, so two configs that differ only in clamp positions or grid size
    /// report no change here.
    /// </summary>
    public static bool DifferForPack(MapConfig c1, MapConfig c2) {
      if (c1.MapName != c2.MapName) { return true; }
      return false;
    }
    public override int GetHashCode() { return base.GetHashCode(); }
    public override bool Equals(object obj) {
      return obj is MapConfig && (MapConfig)obj == this;
    }
    public static void Copy(global::Aftermath.Common.RuleBook.TableSet from, global::Aftermath.Common.RuleBook.TableSet to, uint id) {
      MapConfig fromComponent = from[id].MapConfig;
      // When the source has no component, the target's is deleted.
      if (fromComponent == null) {
        to[id].DelMapConfig();
        return;
      }
      // The target component is reused or added, then all four fields are copied, including those
      // the comparisons ignore.
      MapConfig toComponent = to[id].MapConfig ?? to[id].AddMapConfig();
      toComponent.MapName = fromComponent.MapName;
      toComponent.MapNavigationClampPositionX = fromComponent.MapNavigationClampPositionX;
      toComponent.MapNavigationClampPositionY = fromComponent.MapNavigationClampPositionY;
      toComponent.NavigationGridSize = fromComponent.NavigationGridSize;
    }
    public static bool operator==(MapConfig a, MapConfig b) {
      if ((object)a == null && (object)b == null) { return true; }
      if ((object)a == null && (object)b != null) { return false; }
      if ((object)a != null && (object)b == null) { return false; }
      // String == compares by value; the float fields play no part in equality.
      if (a.MapName != b.MapName) { return false; }
      return true;
    }

    public static bool operator!=(MapConfig a, MapConfig b) { return !(a == b); }
  }
}
