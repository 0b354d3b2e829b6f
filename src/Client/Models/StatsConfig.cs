namespace Aftermath.Client.Models {
    /// <summary>
    /// Stats as the stats config names them. A StatId's name (ToString) is the stat key the server
    /// config uses, the same string as the matching constant of the StatId class.
    /// </summary>
    public static class StatsConfig {
        public enum StatId {
            BurningEffectEnabled,
            ChargeEnabled,
            ClipSize,
            PowershotEnabled,
            ReloadTime,
            RPM,
            ShotDamage,
            ShotDistance,
            SlowEffectEnabled
        }
    }
}
