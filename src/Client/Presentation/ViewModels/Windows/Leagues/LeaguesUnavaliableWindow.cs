/*
 * Binds a notice window with an empty model, exposing only the localization service for its text
 * and a Close command. Close calls Hide directly on the view passed to the constructor and
 * dispatches no action, unlike the other league windows, which dispatch actions on close.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Services.Localization;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels.Windows.Leagues
{
	[Binding]
	public sealed class LeaguesUnavaliableWindow : Window<EmptyModel>
	{
		private readonly IView _view;
		private readonly ILocalizationService _localizationService;

		public LeaguesUnavaliableWindow(IView view, IViewModelBinding binding, ILocalizationService localizationService)
		: base(view, binding)
		{
			_view = view;
			_localizationService = localizationService;
		}

		[Binding]
		public ILocalizationService LocalizationService => _localizationService;

		[Binding]
		public void Close()
		{
			_view.Hide();
		}
	}
}
