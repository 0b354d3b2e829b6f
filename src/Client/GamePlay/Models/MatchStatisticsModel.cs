/*
 * Groups a progress value and a respawn time with the ScoreModel passed to the constructor, which
 * is stored by reference.
 */
namespace Aftermath.Client.GamePlay.Models
{
    public sealed class MatchStatisticsModel
    {
        public MatchStatisticsModel(ScoreModel scoreModel)
        {
            ScoreModel = scoreModel;
        }

        public float Progress;
        public float TimeToRespawn;
        public ScoreModel ScoreModel;
    }
}
