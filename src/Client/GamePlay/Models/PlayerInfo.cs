/*
 * A player's name and class, stored as strings.
 */
namespace Aftermath.Client.GamePlay.Models
{
    public struct PlayerInfo
    {
        public string Name;
        public string Class;
    }
}
