/*
 * Unsigned kill, death and assist counts for one player.
 */
namespace Aftermath.Client.GamePlay.Models
{
    public struct PlayerScore
    {
        public uint Kills;
        public uint Deaths;
        public uint Assists;
    }
}
