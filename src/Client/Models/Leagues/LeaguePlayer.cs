/*
 * One league player entry: name, class id, score, position and its flag, current-player and stub
 * markers, and league id.
 */
namespace Aftermath.Client.Models.Leagues
{
    public sealed class LeaguePlayer
    {
        public string Name;
        public string ClassId;
        public int ScorePoints;
        public int Position;
        public bool HasPosition;
        public bool IsCurrentPlayer;
        public string LeagueId;
		public bool IsStub;
    }
}
