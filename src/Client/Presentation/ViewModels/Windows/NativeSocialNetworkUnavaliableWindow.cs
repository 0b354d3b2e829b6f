/*
 * Backs a simple notice window: it exposes localization and two platform flags to the view and
 * hides the view when closed. The constructor sets only _isGpgs to true. IsGc keeps its default
 * value.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Services.Localization;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels.Windows {

	[Binding]
	public class NativeSocialNetworkUnavaliableWindow : Window<EmptyModel> {

		#region Fields

		/// <summary>
		/// A separate reference to the view passed to the base constructor, which Close uses to
		/// hide it.
		/// </summary>
		readonly IView _view;
		readonly ILocalizationService _localizationService;
		readonly bool _isGc;
		readonly bool _isGpgs;

		#endregion

		public NativeSocialNetworkUnavaliableWindow(IView view, IViewModelBinding binding, ILocalizationService localizationService) : base(view, binding) {
			_view = view;
			_localizationService = localizationService;

			_isGpgs = true;
		}

		#region Properties

		[Binding]
		public ILocalizationService LocalizationService => _localizationService;

		[Binding]
		public bool IsGc => _isGc;

		[Binding]
		public bool IsGpgs => _isGpgs;

		#endregion

		#region Methods

		[Binding]
		public void Close() {
			_view.Hide();
		}

		#endregion
	}
}
