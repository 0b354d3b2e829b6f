/*
 * Maps lobby signals to one-shot sounds and to lobby music changes, using the SoundsConfig passed
 * in through Install. Every music change sets the LobbyMusic id and the MusicState state; only the
 * value differs by signal. Opening the main window or leaving matchmaking sets the main loop,
 * starting a search sets the matchmaking loop, and a found match sets the match-found value with
 * fadeout release.
 */
using JetBrains.Annotations;
using Aftermath.Client.Commands;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.ApplicationSignals;
using Aftermath.ClientConfigs;
using Zenject;

namespace Aftermath.Client.Di.Installers.Meta
{
	[UsedImplicitly]
	public sealed class MetaSoundsInstaller : Installer<SoundsConfig, MetaSoundsInstaller>
	{
		/// <summary>
		/// Zenject passes this through the constructor because of the Installer&lt;SoundsConfig,
		/// T&gt; base, so Install must be called with a SoundsConfig.
		/// </summary>
		private readonly SoundsConfig _soundsConfig;
		
		public MetaSoundsInstaller(SoundsConfig soundsConfig)
		{
			_soundsConfig = soundsConfig;
		}
		
		public override void InstallBindings()
		{
			Container.BindSignalToSound<FindMatchSignal, Core.Presentation.IView>("MatchSearchStarted");	
				
			Container.BindSignalToSound<MatchFoundSignal, MatchInfo>("MatchSearchFinished");
			Container.BindSignalToSound<MatchMakingLeftSignal>("MatchSearchFinished");

			Container.BindSignalToSound<InventoryItemEquippedSignal>("InventoryItemEquipped");
			Container.BindSignalToSound<InventoryItemScrappedSignal>("InventoryItemScrapped");
			Container.BindSignalToSound<OpenInventoryFullWindowSignal, InventoryDescription>("InventoryFull");
			// MatchFoundSignal gets a second sound here, so a found match plays both
			// MatchSearchFinished and PrepareForBattle.
			Container.BindSignalToSound<MatchFoundSignal, MatchInfo>("PrepareForBattle");
			
			// A delegate builds these parameters, so LobbyMusicMainLoop is read from the config
			// each time the delegate runs rather than once at install.
			Container.BindSignalToCommand<Signals.MainWindow.OnOpenedMainWindowSignal, PlayMusicCommand, PlayMusicCommand.MusicParameters>(
				delegate()
				{
					return new PlayMusicCommand.MusicParameters
					{
						MusicId = "LobbyMusic",
						StateId = "MusicState",
						StateValue = _soundsConfig.LobbyMusicMainLoop,
						ReleaseFadeout = false
					};
				}
				);
			
			// This parameters object is built once, while InstallBindings runs, so its state value
			// is fixed at that moment.
			Container.BindSignalToCommand<Signals.FindMatchSignal, Core.Presentation.IView, PlayMusicCommand, PlayMusicCommand.MusicParameters>(
				new PlayMusicCommand.MusicParameters
				{
					MusicId = "LobbyMusic",
					StateId = "MusicState",
					StateValue = _soundsConfig.LobbyMusicMatchmakingLoop,
					ReleaseFadeout = false
				}
				);
			
			Container.BindSignalToCommand<MatchFoundSignal, MatchInfo, PlayMusicCommand, PlayMusicCommand.MusicParameters>(
				new PlayMusicCommand.MusicParameters
				{
					MusicId = "LobbyMusic",
					StateId = "MusicState",
					StateValue = _soundsConfig.LobbyMusicMatchFound,
					ReleaseFadeout = true
				}
				);
			
			Container.BindSignalToCommand<LeaveMatchMakingSignal, PlayMusicCommand, PlayMusicCommand.MusicParameters>(
				delegate()
				{
					return new PlayMusicCommand.MusicParameters
					{
						MusicId = "LobbyMusic",
						StateId = "MusicState",
						StateValue = _soundsConfig.LobbyMusicMainLoop,
						ReleaseFadeout = false
					};
				}
				);
		}
	}
}
