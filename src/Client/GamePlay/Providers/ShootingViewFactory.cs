/*
 * Creates shot effect views per weapon, choosing the high or low quality prefab from the config
 * according to the current VFX quality. CreateShootingView instantiates the chosen prefab at the
 * origin and tags it with the weapon id. GetShotType reports the ShotType of the same prefab
 * without instantiating it.
 */
using Aftermath.ClientConfigs;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.Utils;
using Aftermath.Graphics;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Providers
{
    public sealed class ShootingViewFactory : IShootingViewFactory
    {
        private readonly ShootingViewFactoryConfig _shootingViewFactoryConfig;
        private readonly IProvider<VfxQualityType> _qualityProvider;

        public ShootingViewFactory(ShootingViewFactoryConfig shootingViewFactoryConfig, IProvider<VfxQualityType> qualityProvider)
        {
            _shootingViewFactoryConfig = shootingViewFactoryConfig;
            _qualityProvider = qualityProvider;
        }

        public IShootingView CreateShootingView(string weaponId)
        {
            ShootingViewInfo shotInfo = _shootingViewFactoryConfig.GetShotInfo(weaponId);
            // Any quality other than Hight selects the low quality effect.
            ShootingView original = _qualityProvider.Get() == VfxQualityType.Hight
                ? shotInfo.HightQualityEffect
                : shotInfo.LowQualityEffect;
            ShootingView shootingView = Object.Instantiate(original, Vector3.zero, Quaternion.identity);
            // Tags the new instance with the weapon id it was created for.
            shootingView.WeaponId = weaponId;
            return shootingView;
        }

        public ShotType GetShotType(string weaponId)
        {
            ShootingViewInfo shotInfo = _shootingViewFactoryConfig.GetShotInfo(weaponId);
            // Uses the same selection as CreateShootingView, so the reported type matches the
            // effect that would be spawned at the current quality.
            ShootingView effect = _qualityProvider.Get() == VfxQualityType.Hight
                ? shotInfo.HightQualityEffect
                : shotInfo.LowQualityEffect;
            return effect.ShotType;
        }
    }
}
