/*
 * Holds fourteen float settings, named for grenade throwing and bouncing, as one TableSet
 * component. Reset zeroes them all. Copy mirrors them between TableSets under one id.
 * DifferForPack tests them exactly and stops at the first change, while ==, which Equals calls,
 * accepts a gap of up to 0.01 in each field.
 */
namespace Aftermath.Common.RuleBook {
  public sealed class GrenadeConfig : global::Aftermath.Common.ECS.IComponent {
    public global::System.Single FloorDampening;
    public global::System.Single FloorRestitution;
    public global::System.Single Gravity;
    public global::System.Single GrenadeCancelTreshold;
    public global::System.Single MaxThrowAngle;
    public global::System.Single MaxThrowDistance;
    public global::System.Single MinThrowAngle;
    public global::System.Single MinThrowDistance;
    public global::System.Single R;
    public global::System.Single StartingHeight;
    public global::System.Single StartingLocalX;
    public global::System.Single StartingLocalY;
    public global::System.Single TallWallHeight;
    public global::System.Single WallRestitution;
    /// <summary>
    /// All fourteen settings return to 0F; nothing here supplies nonzero defaults.
    /// </summary>
    public void Reset() {
      this.FloorDampening = 0F;
      this.FloorRestitution = 0F;
      this.Gravity = 0F;
      this.GrenadeCancelTreshold = 0F;
      this.MaxThrowAngle = 0F;
      this.MaxThrowDistance = 0F;
      this.MinThrowAngle = 0F;
      this.MinThrowDistance = 0F;
      this.R = 0F;
      this.StartingHeight = 0F;
      this.StartingLocalX = 0F;
      this.StartingLocalY = 0F;
      this.TallWallHeight = 0F;
      this.WallRestitution = 0F;
    }
    /// <summary>
    /// Requires both arguments to be non-null. Uses exact float inequality, so any change at all,
    /// even 0.001 in Gravity, makes the component count as changed, and the first differing field
    /// ends the scan.
    /// </summary>
    public static bool DifferForPack(GrenadeConfig c1, GrenadeConfig c2) {
      if (c1.FloorDampening != c2.FloorDampening) { return true; }
      if (c1.FloorRestitution != c2.FloorRestitution) { return true; }
      if (c1.Gravity != c2.Gravity) { return true; }
      if (c1.GrenadeCancelTreshold != c2.GrenadeCancelTreshold) { return true; }
      if (c1.MaxThrowAngle != c2.MaxThrowAngle) { return true; }
      if (c1.MaxThrowDistance != c2.MaxThrowDistance) { return true; }
      if (c1.MinThrowAngle != c2.MinThrowAngle) { return true; }
      if (c1.MinThrowDistance != c2.MinThrowDistance) { return true; }
      if (c1.R != c2.R) { return true; }
      if (c1.StartingHeight != c2.StartingHeight) { return true; }
      if (c1.StartingLocalX != c2.StartingLocalX) { return true; }
      if (c1.StartingLocalY != c2.StartingLocalY) { return true; }
      if (c1.TallWallHeight != c2.TallWallHeight) { return true; }
      if (c1.WallRestitution != c2.WallRestitution) { return true; }
      return false;
    }
    public override int GetHashCode() { return base.GetHashCode(); }
    /// <summary>
    /// Null or a non-GrenadeConfig object gives false; otherwise the 0.01 tolerance of operator==
    /// applies.
    /// </summary>
    public override bool Equals(object obj) {
      return obj is GrenadeConfig && (GrenadeConfig)obj == this;
    }
    /// <summary>
    /// Looks up the source component by id and makes the target match, including removing the
    /// target's component when the source has none.
    /// </summary>
    public static void Copy(global::Aftermath.Common.RuleBook.TableSet from, global::Aftermath.Common.RuleBook.TableSet to, uint id) {
      GrenadeConfig fromComponent = from[id].GrenadeConfig;
      if (fromComponent == null) {
        to[id].DelGrenadeConfig();
        return;
      }
      // Reuses the target's component if present, else adds one, so code already holding the
      // target component sees the new values.
      GrenadeConfig toComponent = to[id].GrenadeConfig ?? to[id].AddGrenadeConfig();
      toComponent.FloorDampening = fromComponent.FloorDampening;
      toComponent.FloorRestitution = fromComponent.FloorRestitution;
      toComponent.Gravity = fromComponent.Gravity;
      toComponent.GrenadeCancelTreshold = fromComponent.GrenadeCancelTreshold;
      toComponent.MaxThrowAngle = fromComponent.MaxThrowAngle;
      toComponent.MaxThrowDistance = fromComponent.MaxThrowDistance;
      toComponent.MinThrowAngle = fromComponent.MinThrowAngle;
      toComponent.MinThrowDistance = fromComponent.MinThrowDistance;
      toComponent.R = fromComponent.R;
      toComponent.StartingHeight = fromComponent.StartingHeight;
      toComponent.StartingLocalX = fromComponent.StartingLocalX;
      toComponent.StartingLocalY = fromComponent.StartingLocalY;
      toComponent.TallWallHeight = fromComponent.TallWallHeight;
      toComponent.WallRestitution = fromComponent.WallRestitution;
    }
    /// <summary>
    /// Null handling comes first, so the field checks below run only when both sides are non-null.
    /// </summary>
    public static bool operator==(GrenadeConfig a, GrenadeConfig b) {
      if ((object)a == null && (object)b == null) { return true; }
      if ((object)a == null && (object)b != null) { return false; }
      if ((object)a != null && (object)b == null) { return false; }
      // Each float may differ by at most 0.01. For example, FloorDampening 0.50 against 0.505
      // passes, but 0.50 against 0.52 fails and returns false at once.
      if (global::System.Math.Abs(a.FloorDampening - b.FloorDampening) > 0.01F) { return false; }
      if (global::System.Math.Abs(a.FloorRestitution - b.FloorRestitution) > 0.01F) { return false; }
      if (global::System.Math.Abs(a.Gravity - b.Gravity) > 0.01F) { return false; }
      if (global::System.Math.Abs(a.GrenadeCancelTreshold - b.GrenadeCancelTreshold) > 0.01F) { return false; }
      if (global::System.Math.Abs(a.MaxThrowAngle - b.MaxThrowAngle) > 0.01F) { return false; }
      if (global::System.Math.Abs(a.MaxThrowDistance - b.MaxThrowDistance) > 0.01F) { return false; }
      if (global::System.Math.Abs(a.MinThrowAngle - b.MinThrowAngle) > 0.01F) { return false; }
      if (global::System.Math.Abs(a.MinThrowDistance - b.MinThrowDistance) > 0.01F) { return false; }
      if (global::System.Math.Abs(a.R - b.R) > 0.01F) { return false; }
      if (global::System.Math.Abs(a.StartingHeight - b.StartingHeight) > 0.01F) { return false; }
      if (global::System.Math.Abs(a.StartingLocalX - b.StartingLocalX) > 0.01F) { return false; }
      if (global::System.Math.Abs(a.StartingLocalY - b.StartingLocalY) > 0.01F) { return false; }
      if (global::System.Math.Abs(a.TallWallHeight - b.TallWallHeight) > 0.01F) { return false; }
      if (global::System.Math.Abs(a.WallRestitution - b.WallRestitution) > 0.01F) { return false; }
      return true;
    }

    /// <summary>
    /// Defined as the negation of ==, so it shares the same 0.01 tolerance.
    /// </summary>
    public static bool operator!=(GrenadeConfig a, GrenadeConfig b) { return !(a == b); }
  }
}
