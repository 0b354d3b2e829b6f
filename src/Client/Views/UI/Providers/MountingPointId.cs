/*
 * Mounting point keys; each value equals its member name, so the abbreviated hand names must be
 * matched exactly as written.
 */
namespace Aftermath.Client.Views.UI.Providers {
    public static class MountingPointId {
        public const string Character = "Character";
        public const string CharacterLftHand = "CharacterLftHand";
        public const string CharacterRhtHand = "CharacterRhtHand";
        public const string TutorialSlide = "TutorialSlide";
    }
}
