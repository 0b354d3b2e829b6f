/*
 * Wires authentication against the meta server. Once the meta connection is up, the native
 * social-network sign-in runs, and its completion signal triggers meta authentication. On success,
 * the account id is registered in analytics and the meta service starts. On error, the failure
 * reason is checked and the meta service is shut down. A nested installer covers ambiguous
 * authentication: an AuthAccountResponse leads to a decision command, a selected account leads to
 * a resolve command with a progress-saving window, and a chosen profile runs meta authentication
 * again.
 */
using Aftermath.Client.Analytics;
using Aftermath.Client.Commands.Authentification;
using Aftermath.Client.Commands.MetaNetwork;
using Aftermath.Client.Signals.ApplicationSignals;
using Aftermath.Client.Signals.Authentification;
using Aftermath.Client.Signals.MetaNetwork;
using Aftermath.Client.Signals.SocialNetworks;
using JetBrains.Annotations;
using Zenject;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.ViewModels.Windows.ProgressSaving;
using System;
using Aftermath.Client.Services.SocialNetworks;
using ValueReferenceParam = Aftermath.Client.Di.ValueReferenceParam<bool>;
using Aftermath.ClientConfigs;

namespace Aftermath.Client.Di.Installers.Project
{
	public sealed class AuthentificationOnMetaInstaller : Installer<AuthentificationOnMetaInstaller>
	{
		public override void InstallBindings()
		{
			Container.DeclareSignalWithInterfaces<UnsupportedClientVersionSignal>();
			Container.DeclareSignalWithInterfaces<OnAuthentificationErrorSignal, ResponseEnvelope.Types.Error>();
			Container.DeclareSignalWithInterfaces<OnAuthentificationOnMetaSuccessSignal>();
			Container.DeclareSignalWithInterfaces<OnAuthorizationInNativeSocialNetworkCompleteSignal, ValueReferenceParam>();

			Container.BindSignalToCommand<OnMetaConnectionUpSignal, AuthorizeInNativeSocialNetworkCommand>();
			// The command is bound without an argument, although the signal carries a bool
			// parameter. The same command is also bound to OnAuthProfileSelectedSignal in the
			// nested installer.
			Container.BindSignalToCommandWithoutArg<OnAuthorizationInNativeSocialNetworkCompleteSignal, AuthenticateOnMetaServerCommand, ValueReferenceParam>();
			Container.BindSignalToCommand<OnAuthentificationOnMetaSuccessSignal, RegisterAccountIdInAnalyticsSystemsCommand>();
			Container.BindSignalToCommand<OnAuthentificationOnMetaSuccessSignal, StartMetaServiceCommand>();
			Container.BindSignalToCommand<OnAuthentificationErrorSignal, CheckServerAuthenticationFailReasonCommand, ResponseEnvelope.Types.Error>();
			// The error signal drives two commands: the one above receives the error payload, and
			// this one is bound without it.
			Container.BindSignalToCommandWithoutArg<OnAuthentificationErrorSignal, ShutDownMetaServiceCommand, ResponseEnvelope.Types.Error>();

			Container.Bind<INativeSocialNetworkService>().To<NativeSocialNetworkService>().AsSingle();
			// The float is scoped with WhenInjectedInto, so only NativeSocialNetworkService
			// receives it and any other float dependency stays unaffected.
			Container.Bind<float>().FromInstance(10).WhenInjectedInto<NativeSocialNetworkService>();

			Container.DeclareSignalWithInterfaces<SocialNetworkSingInErrorSignal, Exception>();
			Container.BindSignalToCommand<SocialNetworkSingInErrorSignal, TrackSocialNetworkSignInErrorCommand, Exception>();

			AmbiguousInAuthInstaller.Install(Container);
		}

		[UsedImplicitly]
		private class AmbiguousInAuthInstaller : Installer<AmbiguousInAuthInstaller>
		{
			public override void InstallBindings()
			{
				Container.DeclareSignalWithInterfaces<OnAuthProfileSelectedSignal>();
				Container.DeclareSignalWithInterfaces<OnAmbiguosAuthentificationSignal, AuthAccountResponse>();

				Container.DeclareSignalWithInterfaces<OnSelectedAccountSignal, AmbiguosResolvingState>();
				Container.BindSignalToCommand<OnAuthProfileSelectedSignal, AuthenticateOnMetaServerCommand>();

				Container.BindSignalToCommand<OnAmbiguosAuthentificationSignal, AmbiguousAuthenticationDecisionCommand, AuthAccountResponse>();
				Container.BindSignalToCommand<OnSelectedAccountSignal, AmbiguousAuthenticationResolveCommand, AmbiguosResolvingState>();

				Container.BindModel<ChooseProgressModel>();
				Container.BindViewModel<ProgressSavingWindow>();
				// This factory takes a string array as the creation argument for each
				// ChooseAccountPanel.
				Container.BindFactory<string[], ChooseAccountPanel, ChooseAccountPanel.Factory>();
				Container.BindFactory<AccountClassIcon, AccountClassIcon.Factory>();

				// Loaded from the Resources asset named ProgressSavingConfig and shared as one
				// instance.
				Container.Bind<ProgressSavingConfig>()
					.FromScriptableObjectResource("ProgressSavingConfig")
					.AsSingle();
			}
		}
	}
}
