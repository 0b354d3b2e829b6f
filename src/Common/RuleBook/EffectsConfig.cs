/*
 * Carries one integer setting, MovementEffectMinDelta, as a component in a TableSet, with Reset,
 * Copy, DifferForPack and equality members. Since the only field is an integer, DifferForPack and
 * == give matching answers with no tolerance involved.
 */
namespace Aftermath.Common.RuleBook {
  public sealed class EffectsConfig : global::Aftermath.Common.ECS.IComponent {
    public global::System.Int32 MovementEffectMinDelta;
    public void Reset() {
      this.MovementEffectMinDelta = 0;
    }
    public static bool DifferForPack(EffectsConfig c1, EffectsConfig c2) {
      if (c1.MovementEffectMinDelta != c2.MovementEffectMinDelta) { return true; }
      return false;
    }
    public override int GetHashCode() { return base.GetHashCode(); }
    public override bool Equals(object obj) {
      return obj is EffectsConfig && (EffectsConfig)obj == this;
    }
    public static void Copy(global::Aftermath.Common.RuleBook.TableSet from, global::Aftermath.Common.RuleBook.TableSet to, uint id) {
      EffectsConfig fromComponent = from[id].EffectsConfig;
      // A missing source component deletes the target's. Otherwise the target's component is
      // reused or added before the value is copied.
      if (fromComponent == null) {
        to[id].DelEffectsConfig();
        return;
      }
      EffectsConfig toComponent = to[id].EffectsConfig ?? to[id].AddEffectsConfig();
      toComponent.MovementEffectMinDelta = fromComponent.MovementEffectMinDelta;
    }
    public static bool operator==(EffectsConfig a, EffectsConfig b) {
      // Two null references are equal; one null and one non-null are unequal.
      if ((object)a == null && (object)b == null) { return true; }
      if ((object)a == null && (object)b != null) { return false; }
      if ((object)a != null && (object)b == null) { return false; }
      if (a.MovementEffectMinDelta != b.MovementEffectMinDelta) { return false; }
      return true;
    }

    public static bool operator!=(EffectsConfig a, EffectsConfig b) { return !(a == b); }
  }
}
