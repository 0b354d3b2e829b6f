/*
 * Creates one tutorial slide per call from the prefab path that the config gives for the slide
 * index. It binds the slide's view model and returns the GameObject inactive.
 */
using Aftermath.Client.Presentation.ViewModels;
using Aftermath.Client.Presentation.Binding;
using Aftermath.ClientConfigs;
using UnityEngine;


namespace Aftermath.Client.Views.UI.Factories
{
    public sealed class TutorialSlideViewFactory : ITutorialSlideViewFactory
    {
        private readonly TutorialConfig _config;

        public TutorialSlideViewFactory(TutorialConfig config)
        {
            _config = config;
        }
        
        public GameObject Create(int slideIndex, TutorialSlideViewModel viewModel)
        {
            var prefab = Resources.Load<GameObject>(_config.GetSlideViewPrefabPath(slideIndex));
            var instance = Object.Instantiate<GameObject>(prefab);
            var viewModelBinding = instance.GetComponent<IViewModelBinding>();
            viewModelBinding.ViewModel = viewModel;
            // Activating and then deactivating runs the instance's activation callbacks once. The
            // returned object is inactive but has already been enabled.
            instance.gameObject.SetActive(true);
            instance.gameObject.SetActive(false);
            return instance;
        }
    }
}
