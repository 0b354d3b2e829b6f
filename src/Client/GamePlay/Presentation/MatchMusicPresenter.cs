using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.Services;

namespace Aftermath.Client.GamePlay.Presentation
{
    /// <summary>
    /// Starts the match music with the first presented state and stops it, fading out, when the
    /// match scene goes away.
    /// </summary>
    public sealed class MatchMusicPresenter : IEntityPresenter
    {
        private const string MatchMusicId = "MatchMusic";

        private readonly ISoundManager _soundManager;
        private bool _isPlaying;

        public MatchMusicPresenter(ISoundManager soundManager)
        {
            _soundManager = soundManager;
        }

        public void Create(ProcessedGameStateData stateData)
        {
            if (_isPlaying)
                return;

            _isPlaying = true;
            _soundManager.PlayMusic(MatchMusicId);
        }

        public void Update(ProcessedGameStateData stateData)
        {
        }

        public void Destroy(ProcessedGameStateData stateData)
        {
        }

        public void Dispose()
        {
            if (!_isPlaying)
                return;

            _isPlaying = false;
            _soundManager.StopMusic(true);
        }
    }
}
