namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// Rule-book ids of the grenade configs. The grenade's kind (damage, heal, barrier) comes from
    /// the character's stats, and all kinds share config 1.
    /// </summary>
    public enum GrenadeType : uint
    {
        BarrierGrenadeType = 1
    }
}
