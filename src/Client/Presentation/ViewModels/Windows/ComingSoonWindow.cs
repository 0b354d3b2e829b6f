/*
 * Backs a placeholder window with an empty model. It gives its bindings localization and closes by
 * hiding its own view directly, without dispatching any action.
 */
using UnityWeld.Binding;

using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding;

using Aftermath.Client.Services.Localization;

namespace Aftermath.Client.Presentation.ViewModels.Windows
{
    [Binding]
	public class ComingSoonWindow : Window<EmptyModel> 
    {
        /// <summary>
        /// Kept so that Close can hide the view; the base class receives the same instance.
        /// </summary>
        private readonly IView      _view;
        private readonly ILocalizationService _localizationService;

        #region Creators

        public ComingSoonWindow(IView view, IViewModelBinding binding, ILocalizationService localizationService) : base(view, binding)
        {
            _view = view;
            _localizationService = localizationService;
        }
        #endregion

        #region Bindings

        [Binding]
        public ILocalizationService LocalizationService
        {
            get
            {
                return _localizationService;
            }
        }


        #region Commands

        [Binding]
        public void Close()
        {
            _view.Hide();
        }

        #endregion

        #endregion
    }
}
