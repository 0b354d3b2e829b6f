/*
 * Creates a new instance of an avatar effect from the config. It picks the high-quality variant
 * only when the VFX quality provider reports Hight, and the low-quality variant for every other
 * setting.
 */
using Aftermath.ClientConfigs.Avatar;
using Aftermath.Common.Utils;
using Aftermath.Graphics;
using Aftermath.Client.GamePlay.Presentation.AvatarsPresentation;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.GamePlay.Factories
{
    public sealed class AvatarEffectsFactory : IFactory<EffectTypes, Client.Views.Effects.Effect>
    {
        private readonly AvatarEffectsConfig _avatarEffectsConfig;
        private readonly IProvider<VfxQualityType> _vfxQualityProvider;

        public AvatarEffectsFactory(AvatarEffectsConfig avatarEffectsConfig, IProvider<VfxQualityType> vfxQualityProvider)
        {
            _avatarEffectsConfig = avatarEffectsConfig;
            _vfxQualityProvider = vfxQualityProvider;
        }

        public Client.Views.Effects.Effect Create(EffectTypes type)
        {
            var isHighGraphics = _vfxQualityProvider.Get() == VfxQualityType.Hight;
            var result = isHighGraphics
                ? _avatarEffectsConfig.GetHighQEffect(type)
                : _avatarEffectsConfig.GetLowQEffect(type);
            // Object is UnityEngine.Object here, so each call returns a fresh copy rather than the
            // config's own object.
            return Object.Instantiate(result);
        }
    }
}
