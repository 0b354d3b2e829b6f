/*
 * Holds a persisted "league viewed" flag. It is read once at construction and stored as 1 or 0
 * under a fixed key.
 */
using Aftermath.Client.Services.LocalStorage;

namespace Aftermath.Client.Services.Leagues
{
    public sealed class LeagueStorage
    {
        private const string IsLeagueViewedKey = "IsLeagueViewed";

        private readonly IStorageService _storageService;

        public bool IsLeagueViewed { get; private set; }

        public LeagueStorage(IStorageService storageService)
        {
            _storageService = storageService;

            IsLeagueViewed = _storageService.GetInt(IsLeagueViewedKey, 0) != 0;
        }

        public void SetLeagueViewedMarker(bool value)
        {
            // Writing and flushing happen only on a real change, so repeated calls with the same
            // value never touch storage.
            if (IsLeagueViewed != value)
            {
                IsLeagueViewed = value;
                _storageService.SetInt(IsLeagueViewedKey, IsLeagueViewed ? 1 : 0);
                _storageService.Flush();
            }
        }
    }
}
