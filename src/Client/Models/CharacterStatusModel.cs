/*
 * Holds a player name together with a Character.
 */
namespace Aftermath.Client.Models
{
    public sealed class CharacterStatusModel
    {
        public string PlayerName;

        public Character Character;
    }
}
