/*
 * Stores the settings for one explosive barrel entity: a 2D center, collider size, damage radius
 * and range, health, a preview radius and a respawn time. Copy carries all nine fields from one
 * TableSet's entity to the same id in another, adding or deleting the component so presence
 * matches. DifferForPack reports any exact change. The == operator, used by Equals, lets the float
 * fields and each axis of Center drift by up to 0.01 and compares the integer fields exactly.
 */
namespace Aftermath.Common.RuleBook {
  public sealed class ExplosiveBarrelStats : global::Aftermath.Common.ECS.IComponent {
    public global::Volatile.Vector2 Center;
    public global::System.Single ColliderHeight;
    public global::System.Single ColliderRadius;
    public global::System.Single DamageRadius;
    public global::System.Int32 Health;
    public global::System.Int32 MaxDamage;
    public global::System.Int32 MinDamage;
    public global::System.Int32 RadiusPreview;
    public global::System.Single RespawnTime;
    public void Reset() {
      this.Center = default(global::Volatile.Vector2);
      this.ColliderHeight = 0F;
      this.ColliderRadius = 0F;
      this.DamageRadius = 0F;
      this.Health = 0;
      this.MaxDamage = 0;
      this.MinDamage = 0;
      this.RadiusPreview = 0;
      this.RespawnTime = 0F;
    }
    /// <summary>
    /// Returns at the first differing field, so the order of checks affects only how soon it stops,
    /// not the result. Both arguments must be non-null.
    /// </summary>
    public static bool DifferForPack(ExplosiveBarrelStats c1, ExplosiveBarrelStats c2) {
      // Center is compared per axis; a change in x or y alone counts as a difference.
      if (c1.Center.x != c2.Center.x || c1.Center.y != c2.Center.y) { return true; }
      if (c1.ColliderHeight != c2.ColliderHeight) { return true; }
      if (c1.ColliderRadius != c2.ColliderRadius) { return true; }
      if (c1.DamageRadius != c2.DamageRadius) { return true; }
      if (c1.Health != c2.Health) { return true; }
      if (c1.MaxDamage != c2.MaxDamage) { return true; }
      if (c1.MinDamage != c2.MinDamage) { return true; }
      if (c1.RadiusPreview != c2.RadiusPreview) { return true; }
      if (c1.RespawnTime != c2.RespawnTime) { return true; }
      return false;
    }
    public override int GetHashCode() { return base.GetHashCode(); }
    public override bool Equals(object obj) {
      return obj is ExplosiveBarrelStats && (ExplosiveBarrelStats)obj == this;
    }
    /// <summary>
    /// An existing target component is reused when present, so its identity is kept and only its
    /// field values change.
    /// </summary>
    public static void Copy(global::Aftermath.Common.RuleBook.TableSet from, global::Aftermath.Common.RuleBook.TableSet to, uint id) {
      ExplosiveBarrelStats fromComponent = from[id].ExplosiveBarrelStats;
      if (fromComponent == null) {
        to[id].DelExplosiveBarrelStats();
        return;
      }
      ExplosiveBarrelStats toComponent = to[id].ExplosiveBarrelStats ?? to[id].AddExplosiveBarrelStats();
      toComponent.Center = fromComponent.Center;
      toComponent.ColliderHeight = fromComponent.ColliderHeight;
      toComponent.ColliderRadius = fromComponent.ColliderRadius;
      toComponent.DamageRadius = fromComponent.DamageRadius;
      toComponent.Health = fromComponent.Health;
      toComponent.MaxDamage = fromComponent.MaxDamage;
      toComponent.MinDamage = fromComponent.MinDamage;
      toComponent.RadiusPreview = fromComponent.RadiusPreview;
      toComponent.RespawnTime = fromComponent.RespawnTime;
    }
    public static bool operator==(ExplosiveBarrelStats a, ExplosiveBarrelStats b) {
      if ((object)a == null && (object)b == null) { return true; }
      if ((object)a == null && (object)b != null) { return false; }
      if ((object)a != null && (object)b == null) { return false; }
      // Either axis off by more than 0.01 makes the barrels unequal. For example, centers (1.00,
      // 2.00) and (1.005, 2.00) are equal, but (1.00, 2.00) and (1.02, 2.00) are not.
      if (global::System.Math.Abs(a.Center.x - b.Center.x) > 0.01F || global::System.Math.Abs(a.Center.y - b.Center.y) > 0.01F) { return false; }
      if (global::System.Math.Abs(a.ColliderHeight - b.ColliderHeight) > 0.01F) { return false; }
      if (global::System.Math.Abs(a.ColliderRadius - b.ColliderRadius) > 0.01F) { return false; }
      if (global::System.Math.Abs(a.DamageRadius - b.DamageRadius) > 0.01F) { return false; }
      // Integer fields such as Health and the two damage bounds must match exactly.
      if (a.Health != b.Health) { return false; }
      if (a.MaxDamage != b.MaxDamage) { return false; }
      if (a.MinDamage != b.MinDamage) { return false; }
      if (a.RadiusPreview != b.RadiusPreview) { return false; }
      if (global::System.Math.Abs(a.RespawnTime - b.RespawnTime) > 0.01F) { return false; }
      return true;
    }

    public static bool operator!=(ExplosiveBarrelStats a, ExplosiveBarrelStats b) { return !(a == b); }
  }
}
