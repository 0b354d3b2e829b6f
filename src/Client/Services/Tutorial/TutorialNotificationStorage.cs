/*
 * Persists whether the tutorial screen was viewed, as a 0/1 integer in IStorageService, and caches
 * the flag in IsTutorialViewed.
 */
using Aftermath.Client.Services.LocalStorage;

namespace Aftermath.Client.Services.Tutorial
{
    public sealed class TutorialNotificationStorage
    {
        private const string IsTutorialScreenViewedKey = "IsTutorialScreenViewed";
        
        private readonly IStorageService _storageService;
        
        public TutorialNotificationStorage(IStorageService storageService)
        {
            _storageService = storageService;
            // A missing key reads as 0, so the flag starts false. Any nonzero stored value counts
            // as viewed.
            IsTutorialViewed = _storageService.GetInt(IsTutorialScreenViewedKey, 0) != 0;
        }

        public bool IsTutorialViewed { get; private set; }

        /// <summary>
        /// Writes and flushes only when the value actually changes, so setting the same value twice
        /// does no storage work.
        /// </summary>
        public void SetTutorialScreenViewed(bool value)
        {
            if (IsTutorialViewed != value)
            {
                IsTutorialViewed = value;
                _storageService.SetInt(IsTutorialScreenViewedKey, IsTutorialViewed ? 1 : 0);
                _storageService.Flush();
            }
        }
    }
}
