/*
 * Chooses which tutorial slide the matchmaking window shows and announces it. A slide forced by
 * TutorialConfig for the current TutorialSlideContext wins; otherwise one of the slides the config
 * reports as available is picked at random. The chosen index is stored on MatchmakingWindowModel,
 * the model update is dispatched, and then the slide-changed action carries the index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aftermath.Client.Di;
using Aftermath.Client.Models;
using Aftermath.Client.Models.Matchmaking;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Aftermath.ClientConfigs;
using Aftermath.ClientConfigs.Extensions;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands
{
    public sealed class SwitchMatchmakingTutorialSlideCommand : ICommand
    {
        private readonly TutorialConfig _tutorialConfig;
        private readonly MatchmakingWindowModel _matchmakingModel;
        private readonly IMatchmakingModelUpdatedAction _matchmakingModelUpdatedAction;
        private readonly ITutorialSlideChangedAction _tutorialSlideChangedAction;
        private readonly TutorialSlideContext _tutorialContext;

        public SwitchMatchmakingTutorialSlideCommand(
            TutorialConfig tutorialConfig,
            MatchmakingWindowModel matchmakingModel,
            IMatchmakingModelUpdatedAction matchmakingModelUpdatedAction,
            ITutorialSlideChangedAction tutorialSlideChangedAction,
            TutorialSlideContext tutorialContext)
        {
            _tutorialConfig = tutorialConfig;
            _matchmakingModel = matchmakingModel;
            _matchmakingModelUpdatedAction = matchmakingModelUpdatedAction;
            _tutorialSlideChangedAction = tutorialSlideChangedAction;
            _tutorialContext = tutorialContext;
        }

        private int GetTutorialSlideIndex()
        {
            var forcedSlide = _tutorialConfig.GetSlideForForcedShow(_tutorialContext);
            // -1 is the value that means no slide is forced for this context.
            if (forcedSlide != -1)
                return forcedSlide;

            // The config fills a list the caller supplies instead of returning one.
            var availableSlides = new List<int>();
            _tutorialConfig.GetAvailableSlides(_tutorialContext, availableSlides);
            
            // Next's upper bound is exclusive, so with available slides [2, 5, 7] it yields 0 to 2
            // and picks slide 2, 5 or 7. With no available slides, Next(0, 0) returns 0 and
            // indexing the empty list throws ArgumentOutOfRangeException.
            return availableSlides[new Random().Next(0, availableSlides.Count)];
        }

        void ICommand.Execute()
        {
            var tutorialSlide = GetTutorialSlideIndex();

            // The model is updated before either dispatch, so listeners to both actions see the
            // new index.
            _matchmakingModel.TutorialSlideIndex = tutorialSlide;
            _matchmakingModelUpdatedAction.Dispatch(_matchmakingModel);
            _tutorialSlideChangedAction.Dispatch(new ValueReferenceParam<int>(tutorialSlide));
        }
    }
}
