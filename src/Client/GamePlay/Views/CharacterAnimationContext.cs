/*
 * Animation context for a character: default or lobby.
 */
namespace Aftermath.Client.GamePlay.Views
{
    public enum CharacterAnimationContext
    {
        Default,
        Lobby,
    }
}
