/*
 * Builds one new hit effect per call for a weapon and target type. It looks up the configured hit,
 * picks the high- or low-quality visual prefab from the current VFX quality, and instantiates it
 * with the hit's sound. Both go under a fresh root GameObject that carries a CompositeEffect
 * listing the two. ShootingHitPools calls it only when it has no pooled instance to reuse.
 */
using System;

using Aftermath.ClientConfigs;
using Aftermath.Client.Views.Effects;
using Aftermath.Common.Utils;
using Aftermath.Graphics;

using UnityEngine;

using Zenject;
using Object = UnityEngine.Object;

namespace Aftermath.Client.GamePlay.Views.Shots
{
    public sealed class ShootingHitFactory : IFactory<string, HittableType, Effect>
    {
        private readonly ShootingHitsConfig _shootingHitsConfig;
        private readonly IProvider<VfxQualityType> _qualityProvider;

        public ShootingHitFactory(ShootingHitsConfig shootingHitsConfig, IProvider<VfxQualityType> qualityProvider)
        {
            _shootingHitsConfig = shootingHitsConfig;
            _qualityProvider = qualityProvider;
        }

        public Effect Create(string weaponId, HittableType hittableType)
        {
            var hit = _shootingHitsConfig.GetHit(weaponId, hittableType);
            // Only VfxQualityType.Hight selects the high-quality prefab; every other quality value
            // falls back to the low-quality one.
            var effect = _qualityProvider.Get() == VfxQualityType.Hight ? hit.HightQualityEffect : hit.LowQualityEffect;

            var instance = Object.Instantiate(effect);
            var sound = Object.Instantiate(hit.SoundEffect);

            // The root exists only to parent and group the visual and the sound, so both move and
            // activate together.
            var rootObject = new GameObject(instance.name);

            instance.transform.SetParent(rootObject.transform);
            sound.transform.SetParent(rootObject.transform);

            // The returned Effect is this composite, not the visual instance, so callers play and
            // stop both children through it.
            var composite = rootObject.AddComponent<CompositeEffect>();

            composite.ChildEffects.Add(instance);
            composite.ChildEffects.Add(sound);

            return composite;
        }
    }
}
