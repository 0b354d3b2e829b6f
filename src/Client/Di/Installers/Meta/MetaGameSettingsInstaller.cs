/*
 * Registers the meta-game settings window and its show command, and ties settings-changed signals
 * to the window's update command. It also wires native social network sign-in to its command and
 * binds the NativeSocialNetworkUnavaliableWindow view model.
 */
using Aftermath.Client.Commands;
using Aftermath.Client.Commands.Authentification;
using Aftermath.Client.Commands.GameSettings;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.Authentification;
using Aftermath.Client.Signals.GameSettings;
using Zenject;

namespace Aftermath.Client.Di.Installers.Meta
{
	public sealed class MetaGameSettingsInstaller : Installer<MetaGameSettingsInstaller>
	{	
		public override void InstallBindings()
		{
			Container.BindViewModel<MetaGameSettingsWindow>();
			Container.DeclareSignalWithInterfaces<ShowMetaGameSettingsWindowSignal>();
			Container.BindSignalToCommand<ShowMetaGameSettingsWindowSignal, ShowMetaGameSettingsWindowCommand>();

			// Four settings-changed signals, each with its own payload type, all run
			// UpdateMetaGameSettingsWindowCommand through the WithoutArg variant. A joystick,
			// music, SFX or graphics quality change therefore each lead to the same update.
			Container.BindSignalToCommandWithoutArg<JoystickTypeChangedSignal, UpdateMetaGameSettingsWindowCommand, JoystickTypeChangedParameters>();
			Container.BindSignalToCommandWithoutArg<OnMusicActivityChangedSignal, UpdateMetaGameSettingsWindowCommand, ValueReferenceParam<bool>>();
			Container.BindSignalToCommandWithoutArg<OnSFXActivityChangedSignal, UpdateMetaGameSettingsWindowCommand, ValueReferenceParam<bool>>();
			Container.BindSignalToCommandWithoutArg<OnGraphicsQualityChangedSignal, UpdateMetaGameSettingsWindowCommand, ValueReferenceParam<int>>();

			Container.DeclareSignalWithInterfaces<SignInNativeSocialNetworkSignal>();
			Container.BindSignalToCommand<SignInNativeSocialNetworkSignal, SignInNativeSocialNetworkCommand>();
			Container.BindViewModel<NativeSocialNetworkUnavaliableWindow>();
		}
	}
}
