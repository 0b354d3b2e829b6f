/*
 * Registers the kill marker presenter and a KillView pool. The pool creates three items up front,
 * each through KillView.Factory, which receives the KillView asset loaded from Resources path
 * KillMarkView.
 */
using Aftermath.Client.GamePlay.Presentation.AvatarsPresentation;
using Aftermath.Client.GamePlay.Views;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match.PresentationInstallers
{
	public sealed class KillMarkersInstaller : Installer<KillMarkersInstaller>
	{
		public override void InstallBindings () 
		{
			Container.BindInterfacesAndSelfTo<KillEntityPresenter>().AsSingle();

			Container.BindMemoryPool<KillView, KillView.Pool>().WithInitialSize(3)
				.FromMethod(
					c =>
					{
						var factory = c.Resolve<KillView.Factory>();
						return factory.Create();
					});
			Container.Bind<KillView.Factory>().ToSelf().AsSingle();

			Container.Bind<KillView>().ToSelf().FromResource("KillMarkView").WhenInjectedInto<KillView.Factory>();
		}
	}
}
