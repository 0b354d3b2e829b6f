/*
 * Binds one status-effect icon. Sprite and colour come from StatusEffectsConfig by effect type,
 * while the timer fraction and stack count come from EffectInfo. Each property is notified only
 * when it changes, with a 0.01 tolerance on the timer. EffectType is kept so StatusEffectsPanel
 * can find this instance again on later updates.
 */
using Aftermath.Client.GamePlay.Presentation.AvatarsPresentation;
using Aftermath.Client.Models;
using Aftermath.ClientConfigs;
using Aftermath.IoC.View;
using UnityEngine;
using UnityWeld.Binding;
using Zenject;
using Math = System.Math;

namespace Aftermath.Client.GamePlay.Presentation.ViewModels
{
    [Binding]
    public class StatusEffect : ViewModel<EffectInfo>
    {
        /// <summary>
        /// Zenject factory that passes the shared config into each new instance.
        /// </summary>
        public class Factory : IFactory<StatusEffect>
        {
            private readonly StatusEffectsConfig _config;
            public Factory(StatusEffectsConfig config)
            {
                _config = config;
            }
            public StatusEffect Create()
            {
                return new StatusEffect(_config);
            }
        }


        private readonly StatusEffectsConfig _config;
        public StatusEffect(StatusEffectsConfig config)
        {
            _config = config;
        }

        [Binding]
        public Sprite Sprite { get; private set; }

        [Binding]
        public float PercentTimer { get; private set; }

        [Binding]
        public Color Color { get; private set; }

        [Binding]
        public int CountStacks { get; private set; }

        [Binding]
        public bool IsShowStacks { get; private set; }

        public EffectTypes EffectType { get; private set; }


        public override void UpdateModel(EffectInfo model)
        {
            // Assigned first, on every call, because the panel matches children by this value.
            EffectType = model.Type;
            var data = _config.GetEffectInfo(model.Type);
            if (Sprite != data.Sprite)
            {
                Sprite = data.Sprite;
                OnPropertyChanged(nameof(Sprite));
            }

            if (Color != data.Color)
            {
                Color = data.Color;
                OnPropertyChanged(nameof(Color));
            }

            var factor = model.FactorToFinish;
            // Example: a stored 0.50 ignores 0.505 but takes 0.52, which limits notifications
            // while the timer runs down.
            if (Math.Abs(PercentTimer - factor) > 0.01f)
            {
                PercentTimer = factor;
                OnPropertyChanged(nameof(PercentTimer));
            }

            if (CountStacks != model.CountStacks)
            {
                CountStacks = model.CountStacks;
                OnPropertyChanged(nameof(CountStacks));
            }

            // Example: with ShowStacksFrom set to 2, one stack hides the counter and two or more
            // show it.
            var isShowStacks = model.CountStacks >= _config.ShowStacksFrom;
            if(isShowStacks!=IsShowStacks)
            {
                IsShowStacks = isShowStacks;
                OnPropertyChanged(nameof(IsShowStacks));
            }
        }
    }
}
