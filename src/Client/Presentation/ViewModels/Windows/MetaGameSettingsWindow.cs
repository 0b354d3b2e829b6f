/*
 * Extends the shared settings window with help-desk and native social network features. It
 * subscribes to the help service's unread-message event in the constructor and removes that
 * subscription in Dispose. On each model update it asks the help service to refresh unread
 * messages and sets the social network label keys and icon from the config. It then mirrors the
 * sign-in state and player name from the social network service. Opening help clears the unread
 * badge before the conversation is shown.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Services.Helpshift;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Services.SocialNetworks;
using Aftermath.Client.Signals.Authentification;
using Aftermath.Client.Signals.GameSettings;
using Aftermath.ClientConfigs;
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels.Windows {
	[Binding]
	public sealed class MetaGameSettingsWindow : SettingsWindowBase {

		#region Fields

		readonly IHelpshiftService _helpshiftService;
		readonly ISignInNativeSocialNetworkAction _signInNativeSocialNetworkAction;
		readonly INativeSocialNetworkService _nativeSocialNetworkService;

		bool _isSignedInSocialNetwork;
		string _playerName;

		#endregion

		public MetaGameSettingsWindow(
			IView view,
			IViewModelBinding binding,
			ITryChangeJoystickTypeAction tryChangeJoystickTypeAction,
			ILocalizationService localizationService,
			SettingsWindowConfig settingsWindowConfig,
			IChangeMusicActivityAction changeMusicActivityAction,
			IChangeSFXActivityAction changeSfxActivityAction,
			IChangeGraphicsQualityAction changeGraphicsQualityAction,
			IChangeShowingHintsAction changeShowingHintsAction,
			IHelpshiftService helpshiftService,
			ISignInNativeSocialNetworkAction signInNativeSocialNetworkAction,
			INativeSocialNetworkService nativeSocialNetworkService)
			: base(view, binding, tryChangeJoystickTypeAction, localizationService, settingsWindowConfig, changeMusicActivityAction, changeSfxActivityAction, changeGraphicsQualityAction, changeShowingHintsAction) {

			_helpshiftService = helpshiftService;
			_signInNativeSocialNetworkAction = signInNativeSocialNetworkAction;
			_nativeSocialNetworkService = nativeSocialNetworkService;

			// This subscription is removed in Dispose. Without that, the service would keep
			// calling back into a disposed window.
			_helpshiftService.ReceivedUnreadMessages += HelpshiftReceivedUnreadMessages;
		}

		#region Properties

		[Binding]
		public int NotReadedHelpNotifications { get; private set; }

		[Binding]
		public bool IsNotReadedNotifications { get; private set; }

		[Binding]
		public void HideSettings() {
			View.Hide();
		}

		[Binding]
		public void ConnectToNativeSocialNetwork() {
			_signInNativeSocialNetworkAction.Dispatch();
		}

		/// <summary>
		/// The badge is zeroed before the conversation opens, so the window treats the messages as
		/// read as soon as help is started.
		/// </summary>
		[Binding]
		public void StartHelp() {
			UpdateHelpNotifications(0);

			_helpshiftService.ShowConversation();
		}

		[Binding]
		public string ConnectSocialNetworkLocalizationKey { get; private set; }

		[Binding]
		public string ConnectedSocialNetworkLocalizationKey { get; private set; }

		[Binding]
		public Sprite SocialNetworkIcon { get; private set; }

		[Binding]
		public bool IsSignedInSocialNetwork {
			get {
				return _isSignedInSocialNetwork;
			}
			set {
				if (_isSignedInSocialNetwork != value) {
					_isSignedInSocialNetwork = value;
					OnPropertyChanged("IsSignedInSocialNetwork");
				}
			}
		}

		[Binding]
		public string PlayerName {
			get {
				return _playerName;
			}
			set {
				if (_playerName != value) {
					_playerName = value;
					OnPropertyChanged("PlayerName");
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Keeps the counter and the boolean badge flag in step, e.g. 3 gives true and 0 gives
		/// false, and notifies both properties.
		/// </summary>
		void UpdateHelpNotifications(int count) {
			NotReadedHelpNotifications = count;
			OnPropertyChanged("NotReadedHelpNotifications");

			IsNotReadedNotifications = count > 0;
			OnPropertyChanged("IsNotReadedNotifications");
		}

		void HelpshiftReceivedUnreadMessages(int count) {
			UpdateHelpNotifications(count);
		}

		public override void UpdateModel(GameplaySettingsModel model) {
			base.UpdateModel(model);

			// Only requests a refresh. The badge changes later, when the subscribed
			// ReceivedUnreadMessages handler runs.
			_helpshiftService.UpdateUnreadMessages();

			// The keys and icon are replaced with the Google Play Game Services values unless the
			// connect key already equals the Game Center connect key, and the three bindings are
			// notified only when that replacement happens.
			if (ConnectSocialNetworkLocalizationKey != SettingsWindowConfig.GameCenterPlayGameServicesConnectLabelKey) {
				ConnectSocialNetworkLocalizationKey = SettingsWindowConfig.GooglePlayGameServicesConnectLabelKey;
				SocialNetworkIcon = SettingsWindowConfig.GooglePlayGameServicesIcon;
				ConnectedSocialNetworkLocalizationKey = SettingsWindowConfig.GooglePlayGameServicesConnectedLabelKey;

				OnPropertiesChanged(
					"ConnectSocialNetworkLocalizationKey",
					"SocialNetworkIcon",
					"ConnectedSocialNetworkLocalizationKey");
			}

			// PlayerName is read only while signed in, so after sign-out the previously shown name
			// stays in the property.
			IsSignedInSocialNetwork = _nativeSocialNetworkService.IsSigned;
			if (_nativeSocialNetworkService.IsSigned) {
				PlayerName = _nativeSocialNetworkService.CurrentUser.Name;
			}
		}

		protected override void Dispose() {
			base.Dispose();

			// Unsubscribes after base disposal; the null check covers a service that was never
			// injected.
			if (_helpshiftService != null) {
				_helpshiftService.ReceivedUnreadMessages -= HelpshiftReceivedUnreadMessages;
			}
		}

		#endregion
	}
}
