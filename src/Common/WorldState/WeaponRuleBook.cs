using Aftermath.Common.RuleBook;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// Names of the weapon slots as the rules use them: the pistol is the default weapon every
    /// character falls back to.
    /// </summary>
    public static class WeaponRuleBook
    {
        public const WeaponSlot Pistol = WeaponSlot.Default;
    }
}
