/*
 * Registers everything that draws avatars in a match. A single AvatarEntityPresenter receives a
 * prefab and a set of IComponentPresenter implementations that only it can resolve. Some of those
 * presenters get their own config assets, dictionaries or processors through similarly narrow
 * bindings, and the dictionaries are built from ClientConfig or WeaponTypeViewConfig when the
 * consumer is resolved. Avatar views and UI widgets come from memory pools filled by
 * single-instance factories loading Resources prefabs, and effects use a separate pool and
 * factory.
 */
using System.Collections.Generic;
using System.Linq;
using Aftermath.Client.GamePlay.Factories;
using Aftermath.Client.GamePlay.Presentation;
using Aftermath.Client.GamePlay.Presentation.AvatarsPresentation;
using Aftermath.Client.GamePlay.Presentation.Processors;
using Aftermath.Client.GamePlay.Providers.Weapons;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.GamePlay.Views.UI;
using Aftermath.Client.Views.UI.Components.Weapons;
using Aftermath.ClientConfigs;
using Aftermath.ClientConfigs.Avatar;
using Aftermath.Common;
using Aftermath.Common.Utils;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match.PresentationInstallers
{
    public sealed class AvatarsInstaller : Installer<AvatarsInstaller>
    {
        public override void InstallBindings()
        {
            // BindInterfacesAndSelfTo makes the one AsSingle instance resolvable both by its own
            // type and through each interface it implements.
            Container.BindInterfacesAndSelfTo<AvatarEntityPresenter>().AsSingle();
            // Restricted to AvatarEntityPresenter so no other class asking for a bare GameObject
            // picks up this prefab; the same resource name also backs AvatarView further down.
            Container.Bind<GameObject>().FromResource("GameplayCharacter").WhenInjectedInto<AvatarEntityPresenter>();
            // Each IComponentPresenter binding adds another match for the same contract, so
            // AvatarEntityPresenter receives them all as a collection; with no scope given, a
            // fresh instance is made per injection.
            Container.Bind<IComponentPresenter>().To<AvatarTransformPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<CharacterMovementAnimationPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<CharacterMovementDirectionPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<CharacterReloadAnimationPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<GamePlay.Presentation.AimingAssist.AimAssistComponentPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<GamePlay.Presentation.AimingAssist.AimComponentPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<CurrentWeaponPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<WeaponPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<CharacterSwitchWeaponPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<WeaponSwitchingMarkerPresenter>().
                WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<CharacterClassIconPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<CharacterNicknamePresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<CameraPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<CharacterEquipmentPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            // AsSingle with no consumer condition, so any class in this container shares the one
            // loaded asset.
            Container.Bind<CharacterEquipmentPartsConfig>().FromScriptableObjectResource("CharacterEquipmentPartsConfig").AsSingle();
            // Unlike its neighbours this config has no scope and is visible only to
            // CharacterEquipmentPresenter.
            Container.Bind<CharacterEquipmentSlotsIds>().FromScriptableObjectResource("CharacterEquipmentSlotsIds").WhenInjectedInto<CharacterEquipmentPresenter>();
            Container.Bind<AimingConeConfig>().FromScriptableObjectResource("AimingConeConfig").AsSingle();
            Container.Bind<IComponentPresenter>().To<HealthPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<ShieldPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<HealEffectPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<BurningEffectPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<SlowingEffectPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<InvisibilityComponentPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<GhostComponentPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<InvincibilityPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<HealerRadiusPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<FootStepsComponentPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<StatusEffectsPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            Container.Bind<IComponentPresenter>().To<PowershotChargeEffectPresenter>().WhenInjectedInto<AvatarEntityPresenter>();
            // These processors reach only StatusEffectsPresenter, injected there as a collection.
            Container.Bind<IStatusEffectProcessor>().To<SlowingEffectProcessor>().WhenInjectedInto<StatusEffectsPresenter>();
            Container.Bind<IStatusEffectProcessor>().To<BurningEffectProcessor>().WhenInjectedInto<StatusEffectsPresenter>();
            Container.Bind<WeaponTypeViewConfig>().FromScriptableObjectResource("WeaponTypeViewConfig").AsSingle();
            // Runs when CharacterClassIconPresenter is resolved, mapping each class UniqueId to
            // its small icon; with no scope it reruns per injection, and ToDictionary throws if
            // two classes share a UniqueId.
            Container.Bind<Dictionary<string, Sprite>>().FromMethod(contex =>
            {
                ClientConfig config = contex.Container.Resolve<ClientConfig>();
                return config.CharacterDescription.ToDictionary(pair => pair.UniqueId, pair => pair.ClassSmallIcon);
            }).WhenInjectedInto<CharacterClassIconPresenter>();
            // Keys each weapon view entry's Id to its camera parameters, using the single
            // WeaponTypeViewConfig bound above; a repeated Id throws at resolution.
            Container.Bind<Dictionary<string, CameraParameters>>().FromMethod(contex =>
            {
                WeaponTypeViewConfig config = contex.Container.Resolve<WeaponTypeViewConfig>();
                return config.WeaponViewParameterses.ToDictionary(pair => pair.Id, pair => pair.CameraParameters);
            }).WhenInjectedInto<CameraPresenter>();
            
                        // Alongside the per-weapon dictionary, CameraPresenter gets one standalone
                        // CameraParameters read from ClientConfig's movement settings.
                        Container.Bind<CameraParameters>().FromMethod(contex =>
            {
                var config = contex.Container.Resolve<ClientConfig>();
                return config.MovementCameraParameters;
            }).WhenInjectedInto<CameraPresenter>();
            
            // Same source as the icon map but keeps the whole class config; AsSingle means the
            // dictionary is built once and shared.
            Container.Bind<Dictionary<string, CharacterClassConfig>>().FromMethod(contex =>
            {
                ClientConfig config = contex.Container.Resolve<ClientConfig>();
                return config.CharacterDescription.ToDictionary(x => x.UniqueId, x => x);
            }).AsSingle();

            // The pool creates six views up front and makes any further ones through this same
            // method, delegating to the single AvatarView.Factory.
            Container.BindMemoryPool<AvatarView, AvatarView.Pool>().WithInitialSize(6).FromMethod(c =>
            {
                AvatarView.Factory factory = c.Resolve<AvatarView.Factory>();
                return factory.Create();
            });
            Container.Bind<AvatarView.Factory>().ToSelf().AsSingle();
            Container.Bind<AvatarView>().ToSelf().FromResource("GameplayCharacter").WhenInjectedInto<AvatarView.Factory>();
            // Both weapon scheme bindings are shared single instances, and their interfaces are
            // typed with the same uint and GameState arguments.
            Container.Bind<IFactory<uint, GameState, WeaponScheme>>().To<WeaponSchemeFactory>().AsSingle();
            Container.Bind<IProvider<WeaponScheme, uint, GameState>>().To<WeaponSchemeProvider>().AsSingle();
            
            // Mirrors the AvatarView pool: six AvatarUi instances are made when the pool is set
            // up, via AvatarUi.Factory and the GameplayAvatarUi resource.
            Container.BindMemoryPool<AvatarUi, AvatarUi.Pool>().WithInitialSize(6).FromMethod(c =>
            {
                AvatarUi.Factory factory = c.Resolve<AvatarUi.Factory>();
                return factory.Create();
            });
            Container.Bind<AvatarUi.Factory>().ToSelf().AsSingle();
            Container.Bind<AvatarUi>().ToSelf().FromResource("GameplayAvatarUi").WhenInjectedInto<AvatarUi.Factory>();
            
            // BindInterfacesTo exposes the pool only through its interfaces, so nothing can inject
            // it by its concrete type.
            Container.BindInterfacesTo<AvatarEffectsPool>().AsSingle();
            // Only the pool can resolve this EffectTypes-to-Effect factory.
            Container.Bind<IFactory<EffectTypes, Views.Effects.Effect>>().To<AvatarEffectsFactory>().WhenInjectedInto<AvatarEffectsPool>();
            Container.Bind<AvatarEffectsConfig>().FromScriptableObjectResource("AvatarEffectsConfig").AsSingle();
        }
    }
}
