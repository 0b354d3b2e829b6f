/*
 * Level-up window data that holds only a Character.
 */
namespace Aftermath.Client.Models.LevelUp
{
    public sealed class LevelUpWindowModel
    {
        public Character Character;
    }
}
