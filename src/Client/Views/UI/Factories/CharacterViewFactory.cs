/*
 * Builds a character view from the prefab path in the config. It loads and instantiates the
 * prefab, binds the view model through the instance's IViewModelBinding, and returns the
 * instance's ICharacterView.
 */
using Aftermath.ClientConfigs;
using Aftermath.Client.Presentation.ViewModels;
using Aftermath.Client.Views.UI.Components.Localization;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Services.Localization;
using UnityEngine;


namespace Aftermath.Client.Views.UI.Factories
{
    public sealed class CharacterViewFactory : ICharacterViewFactory
    {
        private readonly CharacterViewFactoryConfig _config;

        public CharacterViewFactory(CharacterViewFactoryConfig config)
        {
            _config = config;
        }

        ICharacterView ICharacterViewFactory.CreateView(CharacterViewModel characterViewModel)
        {
            // The asset must be a GameObject prefab under a Resources folder that carries both
            // IViewModelBinding and ICharacterView.
            var prefab = Resources.Load(_config.CharacterViewPrefab);
            var instance = (GameObject)Object.Instantiate(prefab);
            instance.GetComponent<IViewModelBinding>().ViewModel = characterViewModel;
            var view = instance.GetComponent<ICharacterView>();
            // The view is shown and then hidden at once, so callers receive it hidden.
            view.Show(); 
            view.Hide();
            return view;
        }
    }
}
