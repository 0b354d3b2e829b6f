/*
 * Starts a music track through the sound manager and then sets one music parameter, with both
 * taken from a MusicParameters value.
 */
using Aftermath.Client.Services;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands
{
	public sealed class PlayMusicCommand : ICommand<PlayMusicCommand.MusicParameters>
	{
		/// <summary>
		/// MusicId and ReleaseFadeout go to PlayMusic, while StateId and StateValue name the
		/// parameter and the value given to it.
		/// </summary>
		public struct MusicParameters
		{
			public string MusicId;
			public string StateId;
			public float StateValue;
			public bool ReleaseFadeout;
		}
		
		private readonly ISoundManager _soundManager;

		public PlayMusicCommand(ISoundManager soundManager)
		{
			_soundManager = soundManager;
		}

		public void Execute(MusicParameters config)
		{
			_soundManager.PlayMusic(config.MusicId, config.ReleaseFadeout);
			// Runs after PlayMusic, so the parameter is set once the new track has been requested.
			_soundManager.SetMusicParameter(config.StateId, config.StateValue);
		}
	}
}
