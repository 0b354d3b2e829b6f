/*
 * Plays a sound by passing its id to the sound manager, with no checks here; the manager decides
 * what an unknown or null id does.
 */
using Aftermath.Client.Services;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands
{
	public sealed class PlaySoundCommand : ICommand<string>
	{
		private readonly ISoundManager _soundManager;

		public PlaySoundCommand(ISoundManager soundManager)
		{
			_soundManager = soundManager;
		}

		void ICommand<string>.Execute(string soundId)
		{
			_soundManager.PlaySound(soundId);
		}
	}
}
