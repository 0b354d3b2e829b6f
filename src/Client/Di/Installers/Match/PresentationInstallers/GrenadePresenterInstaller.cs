/*
 * Registers the grenade presentation graph in a Zenject container. It binds the presenter pieces
 * that avatars and thrown grenades are assembled from, and the per-character grenade assets read
 * from ClientConfig. It also binds the grenade view pool, then runs three nested installers that
 * add the damage, barrier and healing explosion presenters with their pooled effects. Most
 * bindings use WhenInjectedInto, so one contract type can carry different implementations for
 * different consumers without clashing.
 */
using Aftermath.ClientConfigs;
using Aftermath.Common.Utils;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.GamePlay.Views.Barriers;
using Aftermath.Client.GamePlay.Views.Grenades;
using Aftermath.Client.GamePlay.Views.HealingPool;
using Aftermath.Client.GamePlay.Presentation.AvatarsPresentation;
using Aftermath.Client.GamePlay.Presentation.GrenadePresentation;
using Aftermath.Client.GamePlay.Presentation.GrenadePresentation.ExplosingPresenters;
using Aftermath.Client.GamePlay.Presentation.Barriers;
using Aftermath.Client.GamePlay.Presentation.HealingPools;
using Aftermath.Client.GamePlay.Presentation;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Common.WorldState.Grenades;
using Aftermath.Client.GamePlay.Presentation.ViewModels;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using System.Linq;
using Aftermath.Client.Di.Installers.Match.PresentationInstallers.Grenades;

namespace Aftermath.Client.Di.Installers.Match.PresentationInstallers
{
	public sealed class GrenadePresenterInstaller : Installer<GrenadePresenterInstaller>
	{
		public override void InstallBindings ()
		{
			// hud
			Container.Bind<IComponentPresenter> ().To<GrenadeHudPresenter> ().WhenInjectedInto<AvatarEntityPresenter> ();

			// in hand
			Container.Bind<IComponentPresenter> ().To<GrenadeInHandPresenter> ().WhenInjectedInto<AvatarEntityPresenter> ();
			Container.Bind<IComponentPresenter> ().To<GrenadeThrowDistancePresenter> ().WhenInjectedInto<AvatarEntityPresenter> ();
			Container.Bind<IComponentPresenter> ().To<GrenadeSelectionPresenter> ().WhenInjectedInto<AvatarEntityPresenter> ();

			// One binding serves three consumers; without AsSingle each of them receives its own
			// GrenadePrefabProvider.
			Container.Bind<IProvider<string, IEntityView>> ().To<GrenadePrefabProvider> ()
				.WhenInjectedInto (typeof (GrenadeEntityPresenter), typeof (GrenadeInHandPresenter), typeof (GrenadeView.Factory));

			// One shared GrenadeEntityPresenter, resolvable by its own type and every interface it
			// implements; the transient component presenters below give that single instance one
			// of each.
			Container.BindInterfacesAndSelfTo<GrenadeEntityPresenter> ().AsSingle ();
			Container.Bind<IComponentPresenter> ().To<TransformPresenter> ().WhenInjectedInto<GrenadeEntityPresenter> ();
			Container.Bind<IComponentPresenter> ().To<GrenadeMovementPresenter> ().WhenInjectedInto<GrenadeEntityPresenter> ();
			Container.Bind<IComponentPresenter> ().To<GrenadeExplosingTimePresenter> ().WhenInjectedInto<GrenadeEntityPresenter> ();
			Container.Bind<IComponentPresenter> ().To<GrenadeDamageExplosingRadiusPresenter> ().WhenInjectedInto<GrenadeEntityPresenter> ();

			Container.Bind<IComponentPresenter> ().To<CharacterGrenadeAnimationPresenter> ().WhenInjectedInto<AvatarEntityPresenter> ();

			// AsSingle means the three listed consumers share one LeadTimeProvider; other classes
			// asking for IProvider<float> are not matched by this binding.
			Container.Bind<IProvider<float>> ().To<LeadTimeProvider> ().AsSingle ()
				.WhenInjectedInto (typeof (GrenadeThrowSystem), typeof (CharacterGrenadeAnimationPresenter), typeof (GamePlay.Presentation.BadNerworkPresentation.BadNetworkPresenter));

			Container.Bind<GrenadeViewModel>().ToSelf().AsTransient();
			Container.Bind<IProvider<string, Sprite>>().To<GrenadeIconProvider>().AsSingle().WhenInjectedInto<GrenadeViewModel>();

			// The lambda reads ClientConfig on each resolve, and every float parameter of
			// GrenadeViewModel receives this same threshold.
			Container.Bind<float> ().FromMethod (context => {
				var config = context.Container.Resolve<ClientConfig>();
				return config.HudGrenadeAnimationCooldownTreshold;
			}).WhenInjectedInto<GrenadeViewModel>();

			// Each of the three dictionaries is keyed by CharacterDescription UniqueId;
			// ToDictionary throws if two descriptions share a UniqueId, so a duplicate id breaks
			// resolution of the consumer it is injected into.
			Container.Bind<Dictionary<string, Sprite>>()
				.FromMethod(context =>
				{
					var config = context.Container.Resolve<ClientConfig>();
					return config.CharacterDescription.ToDictionary(param => param.UniqueId, param => param.GrenadeIcon);
				}).WhenInjectedInto<GrenadeIconProvider>();

			Container.Bind<Dictionary<string, Color>>()
				.FromMethod(context =>
				{
					var config = context.Container.Resolve<ClientConfig>();
					return config.CharacterDescription.ToDictionary(param => param.UniqueId, param => param.GrenadeColor);
				}).WhenInjectedInto<GrenadeViewModel>();

			Container.Bind<Dictionary<string, GrenadeView>>()
				.FromMethod(context =>
				{
					var config = context.Container.Resolve<ClientConfig>();
					return config.CharacterDescription.ToDictionary(param => param.UniqueId, param => param.GrenadeGameplayView);
				}).WhenInjectedInto<GrenadePrefabProvider>();

			// Bound as an ordinary class rather than through BindMemoryPool, so its constructor
			// takes its values from the next two conditional bindings: any int parameter gets 6
			// and any List<string> gets the character ids.
			Container.Bind<GrenadeView.Pool>().ToSelf().AsSingle();
			Container.Bind<int>().FromInstance(6).WhenInjectedInto<GrenadeView.Pool>();
			Container
				.Bind<List<string>>()
				.FromMethod(c =>
				{
					var config = c.Container.Resolve<ClientConfig>();
					var result = new List<string>();
					// Unlike the ToDictionary calls above, duplicate ids are kept and config order
					// is preserved: characters A then B give the list [A, B].
					foreach (var behavior in config.CharacterDescription)
					{
						result.Add(behavior.UniqueId);
					}

					return result;
				})
				.WhenInjectedInto<GrenadeView.Pool>();
			Container.Bind<IFactory<string, GrenadeView>>().To<GrenadeView.Factory>().AsSingle();

			// FromNewScriptableObjectResource instantiates a copy of the asset at Resources path
			// GrenadesConfig, so runtime edits do not touch the asset itself.
			Container.Bind<GrenadesConfig>().FromNewScriptableObjectResource("GrenadesConfig").AsSingle();

			// Each installer adds another IGrenadeExplodingPresenter for GrenadeEntityPresenter,
			// leaving three such bindings once these calls return.
			GrenadeDamageInstaller.Install (Container);
			BarrierShieldInstaller.Install (Container);
			HealingPoolInstaller.Install (Container);
		}
	}

namespace Grenades
{
	/// <summary>
	/// Binds the barrier shield entity presenter plus two pools, of shield views and of barrier
	/// explosion views, each created with six items.
	/// </summary>
	public class BarrierShieldInstaller : Installer<BarrierShieldInstaller>
	{
		override public void InstallBindings ()
		{
			Container.BindInterfacesAndSelfTo<BarrierShieldEntityPresenter> ().AsSingle ();
			Container.Bind<IComponentPresenter> ().To<TransformPresenter> ().WhenInjectedInto<BarrierShieldEntityPresenter> ();

			// The lambda resolves IFactory<BarrierShieldView> for every item it creates; that
			// binding comes later in this method, which works because resolution only happens
			// after installation.
			Container.BindMemoryPool<BarrierShieldView, BarrierShieldView.Pool>().WithInitialSize(6).FromMethod(
				c=>
				{
					var factory = c.Resolve<IFactory<BarrierShieldView>>();
					return factory.Create();
				});

			Container.Bind<IFactory<BarrierShieldView>> ().To<BarrierShieldView.Factory>().AsSingle();

			Container.Bind<IGrenadeExplodingPresenter>().To<GrenadeBarrierExplosingPresenter>().WhenInjectedInto<GrenadeEntityPresenter>();

			Container.BindMemoryPool<GrenadeBarrierExplosingView, GrenadeBarrierExplosingView.Pool>().WithInitialSize(6).FromMethod(
				c=>
				{
					var factory = c.Resolve<IFactory<GrenadeBarrierExplosingView>>();
					return factory.Create();
				});

			Container.Bind<IFactory<GrenadeBarrierExplosingView>> ().To<GrenadeBarrierExplosingView.Factory>().AsSingle();
		}
	}

	/// <summary>
	/// Binds the damage explosion presenter and a pool that creates six effects up front through
	/// DamageExplosiveGrenadeEffect.Factory.
	/// </summary>
	public class GrenadeDamageInstaller : Installer<GrenadeDamageInstaller>
	{
		override public void InstallBindings ()
		{
			Container.Bind<IGrenadeExplodingPresenter>().To<GrenadeDamageExplosingPresenter>().WhenInjectedInto<GrenadeEntityPresenter>();

			Container.BindMemoryPool<DamageExplosiveGrenadeEffect, DamageExplosiveGrenadeEffect.Pool>().WithInitialSize(6).FromMethod(
				c =>
				{
					var factory = c.Resolve<IFactory<DamageExplosiveGrenadeEffect>>();
					return factory.Create();
				});

			Container.Bind<IFactory<DamageExplosiveGrenadeEffect>>().To<DamageExplosiveGrenadeEffect.Factory>().AsSingle();
		}
	}

	/// <summary>
	/// Same layout as BarrierShieldInstaller: one healing pool entity presenter with its own
	/// TransformPresenter, and two pools of six filled through their bound factories.
	/// </summary>
	public class HealingPoolInstaller : Installer<HealingPoolInstaller>
	{
		override public void InstallBindings ()
		{
			Container.BindInterfacesAndSelfTo<HealingPoolEntityPresenter> ().AsSingle ();
			Container.Bind<IComponentPresenter> ().To<TransformPresenter> ().WhenInjectedInto<HealingPoolEntityPresenter> ();

			Container.BindMemoryPool<HealingPoolView, HealingPoolView.Pool>().WithInitialSize(6).FromMethod(
				c=>
				{
					var factory = c.Resolve<IFactory<HealingPoolView>>();
					return factory.Create();
				});

			Container.Bind<IFactory<HealingPoolView>> ().To<HealingPoolView.Factory>().AsSingle();

			Container.Bind<IGrenadeExplodingPresenter>().To<GrenadeHealingExplosingPresenter>().WhenInjectedInto<GrenadeEntityPresenter>();

			Container.BindMemoryPool<GrenadeHealingExplosingView, GrenadeHealingExplosingView.Pool>().WithInitialSize(6).FromMethod(
				c=>
				{
					var factory = c.Resolve<IFactory<GrenadeHealingExplosingView>>();
					return factory.Create();
				});

			Container.Bind<IFactory<GrenadeHealingExplosingView>> ().To<GrenadeHealingExplosingView.Factory>().AsSingle();
		}
	}
}
}
