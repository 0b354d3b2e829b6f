/*
 * Stores a 2D center and a collision radius for one entity as a TableSet component. It provides
 * Reset, Copy across TableSets, an exact DifferForPack, and a tolerant == that Equals uses.
 */
namespace Aftermath.Common.RuleBook {
  public sealed class InvisibilitySpotStats : global::Aftermath.Common.ECS.IComponent {
    public global::Volatile.Vector2 Center;
    public global::System.Single CollideRadius;
    public void Reset() {
      this.Center = default(global::Volatile.Vector2);
      this.CollideRadius = 0F;
    }
    public static bool DifferForPack(InvisibilitySpotStats c1, InvisibilitySpotStats c2) {
      // Either axis of Center differing exactly, however slightly, counts as a change.
      if (c1.Center.x != c2.Center.x || c1.Center.y != c2.Center.y) { return true; }
      if (c1.CollideRadius != c2.CollideRadius) { return true; }
      return false;
    }
    public override int GetHashCode() { return base.GetHashCode(); }
    public override bool Equals(object obj) {
      return obj is InvisibilitySpotStats && (InvisibilitySpotStats)obj == this;
    }
    /// <summary>
    /// Removes the target's component when the source has none; otherwise reuses or adds it and
    /// copies Center and CollideRadius.
    /// </summary>
    public static void Copy(global::Aftermath.Common.RuleBook.TableSet from, global::Aftermath.Common.RuleBook.TableSet to, uint id) {
      InvisibilitySpotStats fromComponent = from[id].InvisibilitySpotStats;
      if (fromComponent == null) {
        to[id].DelInvisibilitySpotStats();
        return;
      }
      InvisibilitySpotStats toComponent = to[id].InvisibilitySpotStats ?? to[id].AddInvisibilitySpotStats();
      toComponent.Center = fromComponent.Center;
      toComponent.CollideRadius = fromComponent.CollideRadius;
    }
    public static bool operator==(InvisibilitySpotStats a, InvisibilitySpotStats b) {
      if ((object)a == null && (object)b == null) { return true; }
      if ((object)a == null && (object)b != null) { return false; }
      if ((object)a != null && (object)b == null) { return false; }
      // Each axis and the radius may drift by up to 0.01. Centers (0, 0) and (0.008, 0) are equal,
      // while (0, 0) and (0, 0.02) are not.
      if (global::System.Math.Abs(a.Center.x - b.Center.x) > 0.01F || global::System.Math.Abs(a.Center.y - b.Center.y) > 0.01F) { return false; }
      if (global::System.Math.Abs(a.CollideRadius - b.CollideRadius) > 0.01F) { return false; }
      return true;
    }

    public static bool operator!=(InvisibilitySpotStats a, InvisibilitySpotStats b) { return !(a == b); }
  }
}
