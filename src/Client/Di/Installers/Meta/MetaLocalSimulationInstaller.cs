/*
 * When local simulation is enabled, swaps the match services for local ones. FindLocalMatchService
 * replaces FindMatchService, LocalMatchRewardService replaces the IMatchRewardsService binding,
 * and a LocalPlayerModel goes into the parent container if none exists there. When local
 * simulation is disabled, nothing is bound.
 */
using Aftermath.Client.GamePlay.LocalSimulation;
using Aftermath.Client.GamePlay.LocalSimulation.Models;
using Aftermath.Client.GamePlay.Services;
using Aftermath.Client.Services.Match;
using Aftermath.ClientConfigs;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Di.Installers.Meta
{
	public sealed class MetaLocalSimulationInstaller : MonoInstaller<MetaLocalSimulationInstaller>
	{
		[SerializeField] private LocalSimulationConfig _localSimulationConfig;
		[SerializeField] private MatchmakingConfig _matchmakingConfig;
		
		public override void InstallBindings()
		{
			if (!_localSimulationConfig.Enabled)
			{
				return;
			}

			// Unbind removes only bindings already present in this container, so this installer
			// has to run after MatchmakingInstaller has bound FindMatchService.
			Container.Unbind<FindMatchService>();
			Container.Unbind<IFindMatchService>();
			Container.BindInterfacesAndSelfTo<FindLocalMatchService>().AsSingle();
			Container.Bind<int>().FromInstance(_localSimulationConfig.FindMatchTime).WhenInjectedInto<FindLocalMatchService>();

			if (!Container.HasBinding<LocalPlayerModel>())
			{
				Container.ParentContainer.Bind<LocalPlayerModel>().ToSelf().AsSingle();
			}
			
			Container.Unbind<IMatchRewardsService>();
			Container.Bind<IMatchRewardsService>().To<LocalMatchRewardService>().AsSingle();
			Container.Bind<string>().FromInstance(_matchmakingConfig.MapName).WhenInjectedInto<FindLocalMatchService>();
		}
	}
}
