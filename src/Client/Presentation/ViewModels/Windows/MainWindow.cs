/*
 * Backs the main menu: each button method dispatches its own action, and the properties expose the
 * character status, loot box entry point, league icons and help notification badge. The
 * constructor subscribes to Helpshift unread-message events and to the loot box entry point's open
 * requests; Dispose removes these handlers again. UpdateModel refreshes the status sub-view-model
 * and league icons, asks Helpshift to refresh unread messages, and notifies bindings.
 * IsLeagueChanged is notified one frame later through a coroutine. Each time the view is shown,
 * the character view is mounted at the "Character" point and its rotation is reset to the
 * configured starting angle.
 */
using System.Collections;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Models.Leagues;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Services.Helpshift;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.Leagues;
using Aftermath.Client.Views.UI;
using Aftermath.Client.Views.UI.Managers;
using Aftermath.Client.Views.UI.Providers;
using Aftermath.ClientConfigs;
using Aftermath.ClientConfigs.Leaderboards;
using UnityEngine;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels.Windows
{
    [Binding]
    public sealed class MainWindow : Window<MainWindowModel>
    {
        private readonly CharacterMountingPointConfig _characterMountingPointConfig;
        private readonly IOpenTutorialWindowAction _openTutorialWindowAction;
        private readonly IOpenInventoryWindowAction _openInventoryWindowAction;
        private readonly IChangeCharacterAction _changeCharacterAction;
        private readonly IFindMatchAction _findMatchAction;
        private readonly IMountingPointsProvider _mountingPointsProvider;
        private readonly ICharacterViewManager _characterViewManager;
        private readonly ILocalizationService _localizationService;
        private readonly IHelpshiftService _helpshiftService;
        private readonly IOpenComingSoonWindowAction _comingSoonWindowAction;
        private readonly LeaguesConfig _leaguesConfig;
        private readonly IOpenMyLeagueWindowAction _openMyLeagueWindowAction;
        /// <summary>
        /// Created from its factory in the constructor, so each MainWindow has its own status view
        /// model.
        /// </summary>
        private readonly CharacterStatusViewModel _characterStatusViewModel;
        /// <summary>
        /// Injected rather than created; its open events are routed to this window's methods and
        /// removed in Dispose.
        /// </summary>
        private readonly LootBoxesEntryPointViewModel _lootBoxesEntryPointViewModel;
        private readonly IOpenDailyMatchesWindowAction _openDailyMatchesWindowAction;
        private readonly IOpenChestOpeningWindowAction _openChestOpeningWindowAction;
        private readonly IShowMetaGameSettingsWindowAction _showMetaGameSettingsWindowAction;
        private readonly IAsyncProcessor _asyncProcessor;
         
        public MainWindow(IView view, IViewModelBinding binding,
            CharacterMountingPointConfig characterMountingPointConfig, IOpenTutorialWindowAction openTutorialWindowAction,
            IOpenInventoryWindowAction openInventoryWindowAction,
            IChangeCharacterAction changeCharacterAction, IFindMatchAction findMatchAction,
            IMountingPointsProvider mountingPointsProvider, ICharacterViewManager characterViewManager,
            ILocalizationService localizationService, IHelpshiftService helpshiftService, IOpenComingSoonWindowAction comingSoonWindowAction,
            IOpenDailyMatchesWindowAction openDailyMatchesWindowAction, IOpenChestOpeningWindowAction openChestOpeningWindowAction,
            CharacterStatusViewModel.Factory characterStatusViewModelFactory,
            LootBoxesEntryPointViewModel lootBoxesEntryPointViewModel,
            LeaguesConfig leaguesConfig, IOpenMyLeagueWindowAction openMyLeagueWindowAction,
            IAsyncProcessor asyncProcessor, IShowMetaGameSettingsWindowAction showMetaGameSettingsWindowAction) : base(view, binding)
        {
            _characterMountingPointConfig = characterMountingPointConfig;
            _openTutorialWindowAction = openTutorialWindowAction;
            _openInventoryWindowAction = openInventoryWindowAction;
            _findMatchAction = findMatchAction;
            _mountingPointsProvider = mountingPointsProvider;
            _characterViewManager = characterViewManager;
            _localizationService = localizationService;
            _helpshiftService = helpshiftService;
            _comingSoonWindowAction = comingSoonWindowAction;
            _leaguesConfig = leaguesConfig;
            _openMyLeagueWindowAction = openMyLeagueWindowAction;
            _asyncProcessor = asyncProcessor;
            _showMetaGameSettingsWindowAction = showMetaGameSettingsWindowAction;
            _changeCharacterAction = changeCharacterAction;
            _openDailyMatchesWindowAction = openDailyMatchesWindowAction;
            _openChestOpeningWindowAction = openChestOpeningWindowAction;
            
            // Created once here and refreshed with a new CharacterStatusModel on every
            // UpdateModel.
            _characterStatusViewModel = characterStatusViewModelFactory.Create();
            _lootBoxesEntryPointViewModel = lootBoxesEntryPointViewModel;

            // The unread count arrives through this event, not from UpdateModel; the handler is
            // removed in Dispose.
            _helpshiftService.ReceivedUnreadMessages += HelpshiftReceivedUnreadMessages;

            // The starting rotation; ResetCharacterRotation sets it again on every show.
            CharacterRotationAngle = _characterMountingPointConfig.InitialRotationAngle;

            // Open requests from the loot box entry point use the same dispatch paths as this
            // window's own buttons.
            _lootBoxesEntryPointViewModel.OpenDailyMatchesWindowAction += OpenDailyMatchesWindow;
            _lootBoxesEntryPointViewModel.OpenChestOpeningWindowAction += OpenChestOpeningWindow;
        }

        [Binding]
        public Vector3 CharacterRotationAxis
        {
            get { return _characterMountingPointConfig.RotationAxis; }
        }

        /// <summary>
        /// Has a public setter so the view can write it; it goes back to the configured angle on
        /// each show.
        /// </summary>
        [Binding]
        public float CharacterRotationAngle { get; set; }

        [Binding]
        public LootBoxesEntryPointViewModel LootBoxesEntryPointViewModel
        {
            get { return _lootBoxesEntryPointViewModel; }
        }
        
        [Binding]
        public CharacterStatusViewModel CharacterStatusViewModel
        {
            get { return _characterStatusViewModel; }
        }
        
        [Binding]
        public bool HasNewInventoryItems
        {
            // Read from the model on each get and notified in UpdateModel, so it reflects the
            // latest model.
            get { return Model.Character.InventoryDescription.HasNewItems; }
        }

        [Binding]
        public ILocalizationService LocalizationService
        {
            get { return _localizationService; }
        }

        public override void UpdateModel(MainWindowModel model)
        {
            base.UpdateModel(model);
            // Asks Helpshift to refresh; any new count reaches HelpshiftReceivedUnreadMessages
            // through the event.
            _helpshiftService.UpdateUnreadMessages();
            
            _characterStatusViewModel.UpdateModel(new CharacterStatusModel
                                                  {
                                                      Character = Model.Character,
                                                      PlayerName = Model.PlayerName,
                                                  });

            if (model.PlayerCurrentLeagueModel.IsLeagueAvaliable)
            {
                 CurrentLeagueIcon = _leaguesConfig.GetLeague(model.PlayerCurrentLeagueModel.LeagueId).SmallIcon;
                 // The previous league is found through the balance data by PreviousLeagueId. A
                 // null result leaves PreviousLeagueIcon null instead of looking up an icon.
                 LeaguesBalanceData.League previousLeague =
                     model.LeaguesBalanceData.GetCurrentLeague(model.PlayerCurrentLeagueModel.PreviousLeagueId);
                 PreviousLeagueIcon = previousLeague != null ? _leaguesConfig.GetLeague(previousLeague.Id).SmallIcon : null;
            }
            else
            {
                // Both icons are cleared so icons from a league that is no longer available do not
                // stay on screen.
                CurrentLeagueIcon = null;
                PreviousLeagueIcon = null;
            }

            // Raises IsLeagueChanged a frame after the other notifications below.
            _asyncProcessor.StartCoroutine(DelayUpdateLeagueIcon());
            OnPropertiesChanged("CurrentLeagueIcon", "PreviousLeagueIcon",
                                "HasNewInventoryItems",
                                "IsLeagueViewed",
                                "IsTutorialViewed");
        }

        [Binding]
        public void OpenTutorialWindow()
        {
            _openTutorialWindowAction.Dispatch(this);
        }

        [Binding]
        public void OpenInventoryWindow()
        {
            _openInventoryWindowAction.Dispatch(this);
        }

        [Binding]
        public void OpenDailyMatchesWindow()
        {
            _openDailyMatchesWindowAction.Dispatch(this);
        }

        [Binding]
        public void OpenChestOpeningWindow()
        {
            // No specific chest is given, so the chest-opening window gets only this window as its
            // view.
            _openChestOpeningWindowAction.Dispatch(new OpenChestOpeningWindowParameters
            {
                View = this,
                ChestToOpen = null
            });
        }

        [Binding]
        public void ChangeCharacter()
        {
            _changeCharacterAction.Dispatch(this);
        }

        [Binding]
        public void FindMatch()
        {
            _findMatchAction.Dispatch(this);
        }

        /// <summary>
        /// Set only through UpdateHelpNotifications, together with IsNotReadedNotifications.
        /// </summary>
        [Binding]
        public int NotReadedHelpNotifications { get; private set; }

        [Binding]
        public bool IsNotReadedNotifications { get; private set; }
        
        [Binding]
        public bool IsLeaguesAvaliable
        {
            // Read through to the model; it is not in the UpdateModel notification list.
            get { return Model.PlayerCurrentLeagueModel.IsLeagueAvaliable; }
        }
        
        [Binding]
        public bool IsLeagueViewed
        {
            get { return Model.PlayerCurrentLeagueModel.IsLeagueViewed; }
        }

        [Binding]
        public bool IsTutorialViewed
        {
            get { return Model.IsTutorialViewed; }
        }
        
        [Binding]
        public Sprite CurrentLeagueIcon
        {
            get; private set;
        }
        
        [Binding]
        public Sprite PreviousLeagueIcon
        {
            get; private set;
        }
        
        [Binding]
        public bool IsLeagueChanged
        {
            get { return Model.PlayerCurrentLeagueModel.IsLeagueChanged; }
        }

        [Binding]
        public void ComingSoon()
        {
            _comingSoonWindowAction.Dispatch();
        }

        private void HelpshiftReceivedUnreadMessages(int count)
        {
            UpdateHelpNotifications(count);
        }

        private void UpdateHelpNotifications(int count)
        {
            // Both values come from one count and are notified in turn. A count of 3 gives 3 and
            // true; a count of 0 gives 0 and false.
            NotReadedHelpNotifications = count;
            OnPropertyChanged("NotReadedHelpNotifications");

            IsNotReadedNotifications = count > 0;
            OnPropertyChanged("IsNotReadedNotifications");
        }

        [Binding]
        public void ShowLeaguesWindow()
        {
            _openMyLeagueWindowAction.Dispatch();
        }

        [Binding]
        public void ShowMetaSettingsWindow()
        {
            _showMetaGameSettingsWindowAction.Dispatch();
        }

        [Binding]
        public void StartHelp()
        {
            // The badge is cleared locally before the conversation opens, without waiting for a
            // new count from Helpshift.
            UpdateHelpNotifications(0);
            _helpshiftService.ShowConversation();
        }
        
        protected override void OnViewShow()
        {
            base.OnViewShow();
            UpdateCharacterView();

            // Rotation is reset after mounting, so each show starts at the configured angle
            // whatever the view set before.
            ResetCharacterRotation();
        }
        
        private void UpdateCharacterView()
        {
            _characterViewManager.SetMountigPoint(_mountingPointsProvider.Get("Character"));         
        }
        
        private void ResetCharacterRotation()
        {
            CharacterRotationAngle = _characterMountingPointConfig.InitialRotationAngle;
            OnPropertyChanged("CharacterRotationAngle");
        }

        protected override void Dispose()
        {
            base.Dispose();
            
            // Unsubscribes only when the service is present; the loot box handlers below are
            // removed without a check.
            if (_helpshiftService != null)
            {
                _helpshiftService.ReceivedUnreadMessages -= HelpshiftReceivedUnreadMessages;
            }

            _lootBoxesEntryPointViewModel.OpenDailyMatchesWindowAction -= OpenDailyMatchesWindow;
            _lootBoxesEntryPointViewModel.OpenChestOpeningWindowAction -= OpenChestOpeningWindow;
        }

        private IEnumerator DelayUpdateLeagueIcon()
        {
            // In a Unity coroutine, yield return null waits one frame, so IsLeagueChanged is
            // notified after the other properties have been applied.
            yield return null;
            OnPropertyChanged("IsLeagueChanged");
        }
    }
}
