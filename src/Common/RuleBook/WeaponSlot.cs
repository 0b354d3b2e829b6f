namespace Aftermath.Common.RuleBook {
    public enum WeaponSlot {
        /// <summary>
        /// Default is both the first slot and the enum's zero value.
        /// </summary>
        Default,
        Primary,
        Secondary
    }
}
