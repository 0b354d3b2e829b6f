namespace Aftermath.Common.RuleBook {
    public enum WeaponSlot {
        /// <summary>
        /// Default is both the first slot and the enum's zero value.
        /// </summary>
        Default,
        Primary,
        Secondary,
        /// <summary>
        /// No slot chosen; last, so it still fits the 2 bits a slot is packed in.
        /// </summary>
        None
    }
}
