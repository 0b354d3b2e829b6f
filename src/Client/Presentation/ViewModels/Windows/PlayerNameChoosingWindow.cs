/*
 * Lets the player pick a name for their session, alongside the class visuals of the current
 * character. A model update loads the stored name, or an empty string, and looks up the
 * character's class config for icons, name and color. Confirming dispatches the current name.
 * Validation failures come back through OnInvalidPlayerName, which shows one error flag.
 * OnTextChanged clears all error flags while the player edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Signals;
using Aftermath.ClientConfigs;
using Aftermath.IoC.Signals;
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels.Windows {

	[Binding]
	public sealed class PlayerNameChoosingWindow : Window<SessionModel> {

		#region Fields

		readonly ClientConfig _clientConfig;
		readonly IPlayerNameConfirmationAction _playerNameConfirmationAction;
		readonly ILocalizationService _localizationService;

		string _playerName;

		#endregion

		public PlayerNameChoosingWindow(
			IView view,
			IViewModelBinding binding,
			ClientConfig clientConfig,
			IPlayerNameConfirmationAction playerNameConfirmationAction,
			ILocalizationService localizationService) : base(view, binding) {

			_clientConfig = clientConfig;
			_playerNameConfirmationAction = playerNameConfirmationAction;
			_localizationService = localizationService;

			// Copied once from config at construction; later config changes are not picked up.
			PlayerNameMaxLenght = _clientConfig.PlayerNameMaxLength;
		}

		#region Properties

		[Binding]
		public string PlayerName {
			get {
				return _playerName;
			}
			set {
				if (_playerName != value) {
					_playerName = value;
					OnPropertiesChanged("PlayerName");
				}
			}
		}

		[Binding]
		public Sprite CharacterIcon { get; private set; }

		[Binding]
		public string ClassName { get; private set; }

		[Binding]
		public Sprite ClassIcon { get; private set; }

		[Binding]
		public Sprite Background { get; private set; }

		[Binding]
		public Color Color { get; private set; }

		[Binding]
		public int PlayerNameMaxLenght { get; private set; }

		[Binding]
		public bool PlayerNameTooShort { get; private set; }

		[Binding]
		public bool PlayerNameTooLong { get; private set; }

		[Binding]
		public bool PlayerNameContainsNotAllowableCharacters { get; private set; }

		[Binding]
		public bool PlayerNameNotUnique { get; private set; }

		[Binding]
		public ILocalizationService LocalizationService {
			get {
				return _localizationService;
			}
		}

		#endregion

		#region Methods

		public override void UpdateModel(SessionModel model) {
			base.UpdateModel(model);

			// Null names become empty so the bound text field always gets a string.
			PlayerName = Model.PlayerName ?? string.Empty;

			UpdateCharacterInfo();
		}

		[Binding]
		public void ConfirmPlayerName() {
			// Sends the name as currently bound and does no validation here; any errors arrive
			// later through OnInvalidPlayerName.
			_playerNameConfirmationAction.Dispatch(PlayerName);
		}

		[Binding]
		public void OnTextChanged() {
			// Clears every error flag as soon as the text changes, so stale errors disappear while
			// the player edits.
			PlayerNameTooShort = false;
			PlayerNameTooLong = false;
			PlayerNameContainsNotAllowableCharacters = false;
			PlayerNameNotUnique = false;

			OnPropertiesChanged(
				"PlayerNameNotUnique",
				"PlayerNameContainsNotAllowableCharacters",
				"PlayerNameTooLong",
				"PlayerNameTooShort");
		}

		/// <summary>
		/// A null reasons collection leaves the current flags untouched. Otherwise all flags are
		/// reset and at most one is set.
		/// </summary>
		public void OnInvalidPlayerName(ICollection<string> reasons) {

			if (reasons == null) {
				return;
			}

			PlayerNameNotUnique = false;
			PlayerNameContainsNotAllowableCharacters = false;
			PlayerNameTooLong = false;
			PlayerNameTooShort = false;

			// Order sets priority: uniqueness first, then characters, then max and min length.
			// E.g. reasons containing both "MaxLength" and "UniqueName" show only the not-unique
			// flag, and unknown reasons set none.
			if (reasons.Contains("UniqueName")) {
				PlayerNameNotUnique = true;
			} else if (reasons.Contains("OnlyAllowedCharacters")) {
				PlayerNameContainsNotAllowableCharacters = true;
			} else if (reasons.Contains("MaxLength")) {
				PlayerNameTooLong = true;
			} else if (reasons.Contains("MinLength")) {
				PlayerNameTooShort = true;
			}

			OnPropertiesChanged(
				"PlayerNameNotUnique",
				"PlayerNameContainsNotAllowableCharacters",
				"PlayerNameTooLong",
				"PlayerNameTooShort");
		}

		void UpdateCharacterInfo() {
			// Requires exactly-matching class id in CharacterDescription; First throws
			// InvalidOperationException when no config matches.
			CharacterClassConfig classConfig = _clientConfig.CharacterDescription.First(i => i.UniqueId == Model.Character.ClassId.Value);

			CharacterIcon = classConfig.Icon;
			ClassName = classConfig.Name;
			ClassIcon = classConfig.ClassSmallIcon;
			Background = classConfig.Background;
			Color = classConfig.ClassPrimaryColor;

			OnPropertiesChanged(
				"CharacterIcon",
				"ClassName",
				"ClassIcon",
				"Background",
				"Color");
		}

		#endregion
	}
}
