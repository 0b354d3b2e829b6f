/*
 * Shows one candidate account when account ownership is ambiguous: its name, last activity time, a
 * platform label and icon, and one class icon per character. The platform is "local" when the
 * account id equals the stored local id and "gp" otherwise; that string selects the label and icon
 * from ProgressSavingConfig. Selecting the panel dispatches the chosen id together with the full
 * list of account ids given to the factory.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.Presentation.ViewModels;
using Aftermath.Client.Services;
using Aftermath.Client.Signals.Authentification;
using Aftermath.ClientConfigs;
using UnityEngine;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels.Windows.ProgressSaving {

	[Binding]
	public class ChooseAccountPanel : Aftermath.IoC.View.ViewModel<AuthAccountResponse.Types.Ambiguous.Types.AccountAuth> {

		#region Properties

		[Binding]
		public string Name { get; private set; }

		[Binding]
		public DateTime LastTimeActivity { get; private set; }

		[Binding]
		public string PlatformKey { get; private set; }

		[Binding]
		public Sprite Icon { get; private set; }

		[Binding]
		public List<AccountClassIcon> Characters {
			get {
				// Each read returns a copy of the character icon list.
				return new List<AccountClassIcon>(_characters);
			}
		}

		#endregion

		#region Fields

		/// <summary>
		/// Set by UpdateModel. SelectedThisAccount uses it, so selecting before any update sends a
		/// null id.
		/// </summary>
		string _accountId;

		readonly List<AccountClassIcon> _characters;
		readonly AccountClassIcon.Factory _classIconFactory;
		readonly ISelectedAccountAction _selectedAccountAction;
		readonly IAccountIdService _accountIdService;
		readonly ProgressSavingConfig _progressSavingConfig;
		/// <summary>
		/// Supplied as the factory parameter and passed unchanged into every selection dispatch.
		/// </summary>
		readonly string[] _allAccounts;

		#endregion

		public ChooseAccountPanel(
			IAccountIdService accountIdService,
			AccountClassIcon.Factory factory,
			ISelectedAccountAction selectedAccountAction,
			ProgressSavingConfig progressSavingConfig,
			string[] allAccounts) {

			_characters = new List<AccountClassIcon>();
			_classIconFactory = factory;
			_selectedAccountAction = selectedAccountAction;
			_allAccounts = allAccounts;
			_accountIdService = accountIdService;
			_progressSavingConfig = progressSavingConfig;
		}

		#region Methods

		[Binding]
		public void SelectedThisAccount() {
			_selectedAccountAction.Dispatch(new AmbiguosResolvingState {
				AccoundId = _accountId,
				WasAccounts = _allAccounts
			});
		}

		public override void UpdateModel(AuthAccountResponse.Types.Ambiguous.Types.AccountAuth model) {
			// Old character icons are dropped so a repeated update does not append duplicates.
			_characters.Clear();

			_accountId = model.Description.Id.Value;
			Name = model.Description.AccountName.Value;
			LastTimeActivity = model.Description.LastActivity.ToDateTime();

			// Any id other than the stored local one is treated as "gp"; there is no third
			// platform case.
			bool local = _accountId == _accountIdService.Get();
			string platform = string.Empty;

			if (local) {
				platform = "local";
			}
			else {
				platform = "gp";
			}

			var locale = _progressSavingConfig.GetPlatformLocale(platform);

			PlatformKey = locale.Label;
			Icon = locale.Icon;

			// A fresh icon view model is created per character, e.g. three characters produce
			// three icons.
			for (int i = 0; i < model.Description.Characters.Count; i++) {
				var accountClassIcon = _classIconFactory.Create();
				accountClassIcon.UpdateModel(model.Description.Characters[i]);

				_characters.Add(accountClassIcon);
			}

			OnPropertiesChanged("Name", "LastTimeActivity", "PlatformKey", "Icon", "Characters");
		}

		#endregion

		public class Factory : Factory<string[], ChooseAccountPanel> { }
	}
}
