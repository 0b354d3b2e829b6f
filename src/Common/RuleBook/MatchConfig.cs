/*
 * Holds a countdown and a duration in seconds plus a GameId string as a TableSet component. Reset,
 * Copy, DifferForPack and == each cover all three fields, and since there are no floats the change
 * test and equality agree exactly.
 */
namespace Aftermath.Common.RuleBook {
  public sealed class MatchConfig : global::Aftermath.Common.ECS.IComponent {
    public global::System.Int32 CountdownSeconds;
    public global::System.Int32 DurationSeconds;
    public global::System.String GameId;
    /// <summary>
    /// Reset sets both counts to 0 and GameId to null rather than an empty string.
    /// </summary>
    public void Reset() {
      this.CountdownSeconds = 0;
      this.DurationSeconds = 0;
      this.GameId = default(global::System.String);
    }
    /// <summary>
    /// Both arguments must be non-null, as their fields are read directly.
    /// </summary>
    public static bool DifferForPack(MatchConfig c1, MatchConfig c2) {
      if (c1.CountdownSeconds != c2.CountdownSeconds) { return true; }
      if (c1.DurationSeconds != c2.DurationSeconds) { return true; }
      if (c1.GameId != c2.GameId) { return true; }
      return false;
    }
    public override int GetHashCode() { return base.GetHashCode(); }
    public override bool Equals(object obj) {
      return obj is MatchConfig && (MatchConfig)obj == this;
    }
    public static void Copy(global::Aftermath.Common.RuleBook.TableSet from, global::Aftermath.Common.RuleBook.TableSet to, uint id) {
      MatchConfig fromComponent = from[id].MatchConfig;
      // When the source entity has no MatchConfig, the target's is deleted so presence matches.
      if (fromComponent == null) {
        to[id].DelMatchConfig();
        return;
      }
      MatchConfig toComponent = to[id].MatchConfig ?? to[id].AddMatchConfig();
      toComponent.CountdownSeconds = fromComponent.CountdownSeconds;
      toComponent.DurationSeconds = fromComponent.DurationSeconds;
      toComponent.GameId = fromComponent.GameId;
    }
    public static bool operator==(MatchConfig a, MatchConfig b) {
      if ((object)a == null && (object)b == null) { return true; }
      if ((object)a == null && (object)b != null) { return false; }
      if ((object)a != null && (object)b == null) { return false; }
      if (a.CountdownSeconds != b.CountdownSeconds) { return false; }
      if (a.DurationSeconds != b.DurationSeconds) { return false; }
      // GameId is compared by value, and null equals only null.
      if (a.GameId != b.GameId) { return false; }
      return true;
    }

    public static bool operator!=(MatchConfig a, MatchConfig b) { return !(a == b); }
  }
}
