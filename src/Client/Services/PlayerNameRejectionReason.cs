/*
 * Reasons a player name is rejected; every stored value differs from its member name, so compare
 * against the constants.
 */
namespace Aftermath.Client.Services {
    public static class PlayerNameRejectionReason {
        public const string NotUnique = "UniqueName";
        public const string NotAllowableCharacters = "OnlyAllowedCharacters";
        public const string TooLong = "MaxLength";
        public const string TooShort = "MinLength";
    }
}
