/*
 * Hides the calling window if there is one and resets the tutorial model to the first slide with
 * the configured slide count. It then broadcasts the tutorial model and shows the tutorial window.
 * Next it records the tutorial as viewed in notification storage and on the main window model.
 * Last, it broadcasts the main window model so its views can react to the flag.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services.Tutorial;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Aftermath.ClientConfigs;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands
{
	public sealed class OpenTutorialWindowCommand : ICommand<IView>
	{
		private readonly IView _tutorialWindow;
		private readonly ITutorialModelUpdatedAction _tutorialModelUpdatedAction;
		private readonly TutorialConfig _tutorialConfig;
		private readonly TutorialModel _tutorialModel;
		private readonly SessionModel _sessionModel;
		private readonly TutorialNotificationStorage _tutorialStorage;
		private readonly MainWindowModel _mainWindowModel;
		private readonly IMainWindowModelUpdatedAction _mainWindowModelUpdatedAction;
		
		public OpenTutorialWindowCommand(TutorialWindow tutorialWindow, ITutorialModelUpdatedAction tutorialModelUpdatedAction, 
		                                 TutorialConfig tutorialConfig, TutorialModel tutorialModel, 
		                                 SessionModel sessionModel, TutorialNotificationStorage tutorialStorage,
		                                 MainWindowModel mainWindowModel, IMainWindowModelUpdatedAction mainWindowModelUpdatedAction)
		{
			_tutorialWindow = tutorialWindow;
			_tutorialModelUpdatedAction = tutorialModelUpdatedAction;
			_tutorialConfig = tutorialConfig;
			_tutorialModel = tutorialModel;
			_sessionModel = sessionModel;
			_tutorialStorage = tutorialStorage;
			_mainWindowModel = mainWindowModel;
			_mainWindowModelUpdatedAction = mainWindowModelUpdatedAction;
		}
		
		void ICommand<IView>.Execute(IView window)
		{
			// A null window is accepted; in that case nothing is hidden before the tutorial opens.
			if (window != null)
				window.Hide();

			_tutorialModel.SlideCount = _tutorialConfig.SlideCount;
			// Every opening starts again at slide 0, wherever the previous viewing stopped.
			_tutorialModel.SlideIndex = 0;
			_tutorialModelUpdatedAction.Dispatch(_tutorialModel);
			
			_tutorialWindow.Show();
			
			// The viewed state is stored as soon as the window opens, not when the last slide is
			// reached, and it goes to both storage and the main window model.
			_tutorialStorage.SetTutorialScreenViewed(true);
			_mainWindowModel.IsTutorialViewed = true;
			_mainWindowModelUpdatedAction.Dispatch(_mainWindowModel);
		}
	}
}
