/*
 * Holds per-character figures for one entity in a TableSet: an id, three weapon damage-per-second
 * values and an effective health. Reset zeroes every field. Copy mirrors the component from one
 * TableSet into another under the same id. DifferForPack is an exact field-by-field change test.
 * The == operator, which Equals relies on, compares the same fields but lets each float differ by
 * up to 0.01.
 */
namespace Aftermath.Common.RuleBook {
  public sealed class DebugCharacterInfo : global::Aftermath.Common.ECS.IComponent {
    public global::System.UInt32 CharacterId;
    public global::System.Single DefaultWeaponDps;
    public global::System.UInt32 EffectiveHealth;
    public global::System.Single PrimaryWeaponDps;
    public global::System.Single SecondaryWeaponDps;
    public void Reset() {
      this.CharacterId = 0;
      this.DefaultWeaponDps = 0F;
      this.EffectiveHealth = 0;
      this.PrimaryWeaponDps = 0F;
      this.SecondaryWeaponDps = 0F;
    }
    /// <summary>
    /// Both arguments must be non-null, since fields are read without a check. Floats are compared
    /// exactly, so 2.000 against 2.004 counts as a change here even though operator== treats the
    /// two as equal.
    /// </summary>
    public static bool DifferForPack(DebugCharacterInfo c1, DebugCharacterInfo c2) {
      if (c1.CharacterId != c2.CharacterId) { return true; }
      if (c1.DefaultWeaponDps != c2.DefaultWeaponDps) { return true; }
      if (c1.EffectiveHealth != c2.EffectiveHealth) { return true; }
      if (c1.PrimaryWeaponDps != c2.PrimaryWeaponDps) { return true; }
      if (c1.SecondaryWeaponDps != c2.SecondaryWeaponDps) { return true; }
      return false;
    }
    public override int GetHashCode() { return base.GetHashCode(); }
    public override bool Equals(object obj) {
      // Returns false for null or any other type, then defers to operator== with its 0.01 float
      // tolerance.
      return obj is DebugCharacterInfo && (DebugCharacterInfo)obj == this;
    }
    public static void Copy(global::Aftermath.Common.RuleBook.TableSet from, global::Aftermath.Common.RuleBook.TableSet to, uint id) {
      DebugCharacterInfo fromComponent = from[id].DebugCharacterInfo;
      // With no source component the target's own is removed, so after Copy both sets agree on
      // whether the component exists.
      if (fromComponent == null) {
        to[id].DelDebugCharacterInfo();
        return;
      }
      DebugCharacterInfo toComponent = to[id].DebugCharacterInfo ?? to[id].AddDebugCharacterInfo();
      toComponent.CharacterId = fromComponent.CharacterId;
      toComponent.DefaultWeaponDps = fromComponent.DefaultWeaponDps;
      toComponent.EffectiveHealth = fromComponent.EffectiveHealth;
      toComponent.PrimaryWeaponDps = fromComponent.PrimaryWeaponDps;
      toComponent.SecondaryWeaponDps = fromComponent.SecondaryWeaponDps;
    }
    public static bool operator==(DebugCharacterInfo a, DebugCharacterInfo b) {
      if ((object)a == null && (object)b == null) { return true; }
      if ((object)a == null && (object)b != null) { return false; }
      if ((object)a != null && (object)b == null) { return false; }
      if (a.CharacterId != b.CharacterId) { return false; }
      if (global::System.Math.Abs(a.DefaultWeaponDps - b.DefaultWeaponDps) > 0.01F) { return false; }
      if (a.EffectiveHealth != b.EffectiveHealth) { return false; }
      if (global::System.Math.Abs(a.PrimaryWeaponDps - b.PrimaryWeaponDps) > 0.01F) { return false; }
      if (global::System.Math.Abs(a.SecondaryWeaponDps - b.SecondaryWeaponDps) > 0.01F) { return false; }
      return true;
    }

    public static bool operator!=(DebugCharacterInfo a, DebugCharacterInfo b) { return !(a == b); }
  }
}
