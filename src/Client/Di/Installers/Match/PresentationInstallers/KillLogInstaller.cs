/*
 * Registers the kill log in Zenject. It loads three ScriptableObject configs from Resources and
 * binds two weapon icon providers that share IProvider<string, Sprite> but are split by consumer.
 * Message view models come from placeholder factories behind a Type-keyed IFactory and a single
 * shared pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aftermath.Client.GamePlay.Models.KillLog;
using Aftermath.Client.GamePlay.Presentation.KillLog;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.Presentation.Factories.KillLog;
using Aftermath.Client.Presentation.ViewModels.KillLog;
using Aftermath.ClientConfigs;
using Aftermath.ClientConfigs.KillLog;
using Aftermath.Common.Utils;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match.PresentationInstallers
{
	public sealed class KillLogInstaller : Installer<KillLogInstaller>
	{
		public override void InstallBindings()
		{
			// FromScriptableObjectResource binds the loaded asset itself rather than a copy, so
			// runtime changes to these configs change the asset.
			Container.Bind<RaritySettingsConfig>().FromScriptableObjectResource("RaritySettingsConfig").AsSingle();
			Container.Bind<KillLogPresentationConfig>().FromScriptableObjectResource("KillLogPresentationConfig").AsSingle();
			Container.Bind<KillLogMsgPresentationConfig>().FromScriptableObjectResource("KillLogMsgPresentationConfig").AsSingle();

			Container.Bind<IProvider<string,Sprite>>().To<WeaponBattleIconProvider>().AsSingle().WhenInjectedInto<KillMsgViewModel>();
			Container.Bind<IProvider<string, Sprite>>().To<WeaponMetaIconProvider>().AsSingle().WhenInjectedInto<KillInfoViewModel>();
			
			Container.Bind<KillLogModel>().AsSingle();
			Container.BindFactory<KillMsgViewModel, KillMsgViewModel.Factory>();
			Container.BindFactory<FirstBloodMsgViewModel, FirstBloodMsgViewModel.Factory>();
			Container.Bind<IFactory<Type, IKillLogMsgViewModel>>().To<KillLogMsgViewModelFactory>().AsSingle();
			Container.Bind<KillInfoViewModel>().AsSingle();
			Container.Bind<KillLogViewModel>().AsSingle();
			Container.BindInterfacesAndSelfTo<KillLogPresenter>().AsSingle();
			// Keyed by character UniqueId with each character's Icon; a duplicate UniqueId makes
			// ToDictionary throw when KillInfoViewModel is resolved.
			Container.Bind<Dictionary<string,Sprite>>()
				.FromMethod(contex => contex.Container.Resolve<ClientConfig>().CharacterDescription.ToDictionary(behavior => behavior.UniqueId, behavior => behavior.Icon))
				.WhenInjectedInto<KillInfoViewModel>();

			Container.Bind<KillLogMsgViewModelPool>().ToSelf().AsSingle();
		}
	}
}
