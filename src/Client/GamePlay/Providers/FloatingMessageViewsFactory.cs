/*
 * Instantiates floating message views from the prefab held in the config and binds each new
 * instance to the given view model.
 */
using Assets.Aftermath.Code.ClientConfigs;
using Aftermath.Client.GamePlay.Views.FloatingMessages;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Presentation.ViewModels;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Providers
{
    public sealed class FloatingMessageViewsFactory : IFloatingMessageViewsFactory
    {
        private readonly FloatingMessageViewsFactoryConfig _floatingMessageViewsFactoryConfig;

        public FloatingMessageViewsFactory(FloatingMessageViewsFactoryConfig floatingMessageViewsFactoryConfig)
        {
            _floatingMessageViewsFactoryConfig = floatingMessageViewsFactoryConfig;
        }

        public FloatingMessageView CreateView(FloatingMessageViewModel viewModel)
        {
            // Spawned at the world origin with no rotation or parent. FloatingMessageViewsProvider
            // reparents the view under a mounting point afterwards.
            FloatingMessageView view = Object.Instantiate(_floatingMessageViewsFactoryConfig.Original, Vector3.zero, Quaternion.identity);
            // The prefab's root object must carry an IViewModelBinding component for this
            // assignment to reach the view model.
            view.gameObject.GetComponent<IViewModelBinding>().ViewModel = viewModel;
            return view;
        }
    }
}
