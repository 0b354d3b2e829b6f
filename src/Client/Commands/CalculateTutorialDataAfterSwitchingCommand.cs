/*
 * Records which tutorial slide was shown on the battle load screen. For the aiming assist slide
 * during the first game, it also snapshots how many games each character class has played. Every
 * call sends a tutorial page event, but the snapshot is written only when both checks pass.
 */
using Aftermath.Client.Analytics;
using Aftermath.Client.Models;
using Aftermath.Client.Di;
using Aftermath.ClientConfigs;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands
{
    public class CalculateTutorialDataAfterSwitchingCommand : ICommand<ValueReferenceParam<int>>
    {
        private readonly TutorialConfig _tutorialConfig;
        private readonly global::Aftermath.ClientConfigs.ClientConfig _clientConfig;
        private readonly TutorialSlideContext _tutorialSlideContext;
        private readonly IClientAnalytics _clientAnalytics;

        public CalculateTutorialDataAfterSwitchingCommand(
            TutorialConfig tutorialConfig, 
            ClientConfig clientConfig, 
            TutorialSlideContext tutorialSlideContext,
            IClientAnalytics clientAnalytics)
        {
            _tutorialConfig = tutorialConfig;
            _clientConfig = clientConfig;
            _tutorialSlideContext = tutorialSlideContext;
            _clientAnalytics = clientAnalytics;
        }

        public void Execute(ValueReferenceParam<int> slideIndex)
        {
            var currentSlideName = _tutorialConfig.GetSlideName(slideIndex.Value);
            _clientAnalytics.TrackTutorialPage("battle_load_screen", currentSlideName, false);
            
            if (currentSlideName != "aiming_assist")
                return;
            // The snapshot runs only when the stored total game count is exactly one, so later
            // games leave the earlier values untouched.
            if (_tutorialSlideContext.StorageHintData.TotalGames != 1)
                return;
            
            for (int i = 0; i < _clientConfig.CharacterDescription.Count; i++)
            {
                var cls = _clientConfig.CharacterDescription[i];
                // A class missing from the dictionary yields 0 through TryGetValue, and the class
                // of the current session's character gets one more. Example: with no stored counts
                // and the active character of class A, the snapshot becomes A=1, B=0.
                _tutorialSlideContext.StorageHintData.MatchesPlayedByClass.TryGetValue(cls.UniqueId, out var gamesOfClass);
                
                if (_tutorialSlideContext.SessionModel.Character.ClassId.Value == cls.UniqueId)
                    gamesOfClass++;

                _tutorialSlideContext.StorageHintData.CountGamesWhenShownBasisSlides[cls.UniqueId] = gamesOfClass;
            }
        }
    }
}
