/*
 * Holds one setting, LifeTimeInSeconds, as a TableSet component, with members to reset it, mirror
 * it between TableSets and test it for change or equality.
 */
namespace Aftermath.Common.RuleBook {
  public sealed class FloatingMessagesConfig : global::Aftermath.Common.ECS.IComponent {
    public global::System.Single LifeTimeInSeconds;
    public void Reset() {
      this.LifeTimeInSeconds = 0F;
    }
    public static bool DifferForPack(FloatingMessagesConfig c1, FloatingMessagesConfig c2) {
      // Exact comparison, so 3.000 against 3.005 is reported as a change even though operator==
      // treats the two as equal.
      if (c1.LifeTimeInSeconds != c2.LifeTimeInSeconds) { return true; }
      return false;
    }
    public override int GetHashCode() { return base.GetHashCode(); }
    public override bool Equals(object obj) {
      return obj is FloatingMessagesConfig && (FloatingMessagesConfig)obj == this;
    }
    public static void Copy(global::Aftermath.Common.RuleBook.TableSet from, global::Aftermath.Common.RuleBook.TableSet to, uint id) {
      FloatingMessagesConfig fromComponent = from[id].FloatingMessagesConfig;
      // With no source component, the target loses its own so both sets agree.
      if (fromComponent == null) {
        to[id].DelFloatingMessagesConfig();
        return;
      }
      FloatingMessagesConfig toComponent = to[id].FloatingMessagesConfig ?? to[id].AddFloatingMessagesConfig();
      toComponent.LifeTimeInSeconds = fromComponent.LifeTimeInSeconds;
    }
    public static bool operator==(FloatingMessagesConfig a, FloatingMessagesConfig b) {
      if ((object)a == null && (object)b == null) { return true; }
      if ((object)a == null && (object)b != null) { return false; }
      if ((object)a != null && (object)b == null) { return false; }
      // Values within 0.01 of each other are equal: 2.50 and 2.509 match, but 2.50 and 2.52 do
      // not.
      if (global::System.Math.Abs(a.LifeTimeInSeconds - b.LifeTimeInSeconds) > 0.01F) { return false; }
      return true;
    }

    public static bool operator!=(FloatingMessagesConfig a, FloatingMessagesConfig b) { return !(a == b); }
  }
}
