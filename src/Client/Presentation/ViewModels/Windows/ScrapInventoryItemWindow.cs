/*
 * Confirms scrapping one inventory item. Scrapping dispatches the character and item ids from the
 * model and then hides the window. Close only hides it.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Signals;
using Aftermath.IoC.Signals;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels.Windows {
	[Binding]
	public class ScrapInventoryItemWindow : Window<ScrapInventoryItemModel> {

		#region Fields

		readonly IScrapInventoryItemAction _scrapInventoryItemAction;
		readonly ILocalizationService _localizationService;

		#endregion

		public ScrapInventoryItemWindow(
			IView view, 
			IViewModelBinding binding,
			IScrapInventoryItemAction scrapInventoryItemAction,
			ILocalizationService localizationService) : base(view, binding) {

			_scrapInventoryItemAction = scrapInventoryItemAction;
			_localizationService = localizationService;
		}

		#region Properties

		[Binding]
		public ILocalizationService LocalizationService {
			get {
				return _localizationService;
			}
		}

		#endregion

		#region Methods

		[Binding]
		public void ScrapItem() {
			// Reads both ids from the current model, so a model must be set before this is
			// invoked; the window hides right after dispatching, without waiting for a result.
			_scrapInventoryItemAction.Dispatch(new ScrapInventoryItemParameters {
				CharacterId = Model.Character.Id.Value,
				ItemId = Model.Item.Id.Value
			});

			Hide();
		}

		[Binding]
		public void Close() {
			
			// Dismisses without dispatching anything, leaving the item untouched.
			Hide();
		}

		#endregion
	}
}
