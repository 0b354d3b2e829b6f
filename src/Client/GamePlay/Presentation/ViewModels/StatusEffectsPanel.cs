/*
 * Maintains one StatusEffect child for each effect type present in StatusEffectsModel.Effects.
 * Each update looks up a child by EffectType, creates it through the factory if it is absent, and
 * updates it. It then removes children whose type did not appear. The bound list is announced only
 * when a child was added or removed. The working lists are fields cleared at the start of each
 * pass.
 */
using System.Collections.Generic;
using Aftermath.Client.Models;
using Aftermath.IoC.View;
using UnityWeld.Binding;
using Zenject;
using Math = System.Math;

namespace Aftermath.Client.GamePlay.Presentation.ViewModels
{
    [Binding]
    public class StatusEffectsPanel : ViewModel<StatusEffectsModel>
    {
        private readonly IFactory<StatusEffect> _statusEffectFactory;
        private readonly List<StatusEffect> _statusEffectsViewModel = new List<StatusEffect>();
        private readonly List<StatusEffect> _updatedModels;
        private readonly List<StatusEffect> _needToDeleteModels;

        public StatusEffectsPanel(IFactory<StatusEffect> statusEffectFactory)
        {
            _statusEffectFactory = statusEffectFactory;
            _updatedModels = new List<StatusEffect>();
            _needToDeleteModels = new List<StatusEffect>();
        }

        [Binding]
        public List<StatusEffect> StatusEffects => _statusEffectsViewModel;


        
        public override void UpdateModel(StatusEffectsModel model)
        {
            _updatedModels.Clear();
            var isCollectionChanged = false;
            for (var i = 0; i < model.Effects.Count; i++)
            {
                var effect = model.Effects[i];
                var statusEffect = default(StatusEffect);

                // Linear match on EffectType. Duplicate types in the model share one child, which
                // keeps the values of the last entry.
                for (var j = 0; j < _statusEffectsViewModel.Count; j++)
                {
                    if (_statusEffectsViewModel[j].EffectType == effect.Type)
                    {
                        statusEffect = _statusEffectsViewModel[j];
                        break;
                    }
                }

                // UpdateModel below sets the new child's EffectType, so later entries in this pass
                // can match it.
                if (statusEffect == null)
                {
                    statusEffect = _statusEffectFactory.Create();
                    _statusEffectsViewModel.Add(statusEffect);
                    isCollectionChanged = true;
                }

                statusEffect.UpdateModel(effect);
                _updatedModels.Add(statusEffect);
            }

            _needToDeleteModels.Clear();
            // Removals are collected first and applied afterwards so the indices in this loop stay
            // valid.
            for (var i = 0; i < _statusEffectsViewModel.Count; i++)
            {
                if (!_updatedModels.Contains(_statusEffectsViewModel[i]))
                {
                    _needToDeleteModels.Add(_statusEffectsViewModel[i]);
                    isCollectionChanged = true;
                }
            }
            
            for (var i = 0; i < _needToDeleteModels.Count; i++)
            {
                _statusEffectsViewModel.Remove(_needToDeleteModels[i]);
            }
            if (isCollectionChanged)
            {
                OnPropertyChanged(nameof(StatusEffects));
            }
        }
    }
}
