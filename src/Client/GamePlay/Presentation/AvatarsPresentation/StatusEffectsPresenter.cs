/*
 * Refreshes the local player's status-effect panel. On each update for the local avatar it runs
 * every injected status-effect processor against the processed game state, then hands the model
 * held here to the panel view model. Updates for any other entity id return at once, and
 * initialisation does nothing.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Presentation.Processors;
using Aftermath.Client.GamePlay.Presentation.ViewModels;
using Aftermath.Client.GamePlay.Presentation.Utilities;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.Models;
using System.Collections.Generic;
using Aftermath.Common;
using Aftermath.Common.WorldState;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    public class StatusEffectsPresenter : IComponentPresenter
    {
        private readonly StatusEffectsModel _model;
        private readonly StatusEffectsPanel _viewModel;
        private readonly IPlayerAvatarIdService _avatarIdProvider;
        private readonly List<IStatusEffectProcessor> _statusEffectProcessors;

        public StatusEffectsPresenter(StatusEffectsModel model, StatusEffectsPanel viewModel, IPlayerAvatarIdService avatarIdProvider, List<IStatusEffectProcessor> statusEffectProcessors)
        {
            _model = model;
            _viewModel = viewModel;
            _avatarIdProvider = avatarIdProvider;
            _statusEffectProcessors = statusEffectProcessors;
        }

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view) { }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            if (_avatarIdProvider.Get() != id)
            {
                return;
            }

            // Processors run in list order, each given the whole processed state and the avatar
            // id; the panel is updated only after all of them have run.
            for (int i = 0; i < _statusEffectProcessors.Count; i++)
            {
                _statusEffectProcessors[i].Process(gs, id);
            }

            _viewModel.UpdateModel(_model);
        }
    }
}
