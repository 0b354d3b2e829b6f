/*
 * Creates a chest view: looks up the visual for the chest id from the visuals config, using the
 * server config model, and instantiates its ChestOriginal prefab at the world origin with no
 * parent, leaving placement to the caller. It then binds the given view model through the
 * IViewModelBinding component on the instance root.
 */
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Presentation.ViewModels;
using Aftermath.ClientConfigs;
using UnityEngine;

namespace Aftermath.Client.Views.Chests
{
    public sealed class ChestViewsFactory
    {
        private readonly LootboxesVisualsConfig _lootboxesVisualsConfig;
        private readonly ServerConfigModel _serverConfigModel;

        public ChestViewsFactory(LootboxesVisualsConfig lootboxesVisualsConfig, ServerConfigModel serverConfigModel)
        {
            _lootboxesVisualsConfig = lootboxesVisualsConfig;
            _serverConfigModel = serverConfigModel;
        }
        
        public ChestView CreateView(string chestId, ChestViewModel chestViewModel)
        {
            var chestViewPrefab = _lootboxesVisualsConfig.GetVisual(chestId, _serverConfigModel).ChestOriginal;
            var chestView = Object.Instantiate(chestViewPrefab, Vector3.zero, Quaternion.identity);
            // The prefab root must carry an IViewModelBinding; otherwise GetComponent returns null
            // and this line throws.
            chestView.GetComponent<IViewModelBinding>().ViewModel = chestViewModel;
            return chestView;
        }
    }
}
