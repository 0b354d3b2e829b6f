/*
 * Pairs a player's name, class and score with a flag for whether that player is local.
 */
namespace Aftermath.Client.GamePlay.Models
{
    public sealed class PlayerScoreModel
    {
        public bool IsLocal;
        public string PlayerName;
        public string PlayerClass;
        public PlayerScore PlayerScore;
    }
}
