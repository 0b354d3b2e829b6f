/*
 * Lists the candidate accounts the player can keep when progress ownership is ambiguous. Each
 * model update discards the old panels and creates one ChooseAccountPanel per entry in the model's
 * Accounts. Every panel receives the model's AccountsId array, and the whole list is announced as
 * changed. Localization and both configs are exposed directly to the view.
 */
using System.Collections.Generic;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Services.Localization;
using Aftermath.ClientConfigs;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels.Windows.ProgressSaving {
	[Binding]
	public class ProgressSavingWindow : Window<ChooseProgressModel> {

		#region Fields

		readonly List<ChooseAccountPanel> _acccountPanels;
		readonly ILocalizationService _localizationService;
		readonly ChooseAccountPanel.Factory _accountsFactory;
		readonly ClientConfig _clientConfig;
		readonly ProgressSavingConfig _progressSavingConfig;
		#endregion

		public ProgressSavingWindow(
			IView view,
			IViewModelBinding viewBinding,
			ILocalizationService localizationService,
			ChooseAccountPanel.Factory factory,
			ClientConfig clientConfig,
			ProgressSavingConfig progressSavingConfig) : base(view, viewBinding) {
				
			_localizationService = localizationService;
			_accountsFactory = factory;
			_acccountPanels = new List<ChooseAccountPanel>();
			_clientConfig = clientConfig;
			_progressSavingConfig = progressSavingConfig;
		}

		#region Properties

		[Binding]
		public List<ChooseAccountPanel> AccountPanels {
			get {
				// A new list is returned on every read, so bindings cannot alter the panel set.
				return new List<ChooseAccountPanel>(_acccountPanels);
			}
		}

		[Binding]
		public ILocalizationService LocalizationService {
			get {
				return _localizationService;
			}
		}

		[Binding]
		public ClientConfig ClientConfig{ 
			get { return _clientConfig; }
		}
  
		[Binding]
		public ProgressSavingConfig ProgressSavingConfig {
			get { return _progressSavingConfig; }
		}

		#endregion

		#region Methods

		public override void UpdateModel(ChooseProgressModel model) {
			// Clearing first prevents panels from an earlier update staying next to the new ones;
			// an empty Accounts array leaves no panels.
			_acccountPanels.Clear();

			for (int i = 0; i < model.Accounts.Length; i++) {
				// All panels share the same AccountsId array, which each one later sends back when
				// selected.
				var chooseAccountPanel = _accountsFactory.Create(model.AccountsId);
				chooseAccountPanel.UpdateModel(model.Accounts[i]);

				_acccountPanels.Add(chooseAccountPanel);
			}

			OnPropertyChanged("AccountPanels");
		}

		#endregion
	}
}
