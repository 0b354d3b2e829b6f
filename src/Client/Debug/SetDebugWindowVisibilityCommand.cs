/*
 * Passes a requested debug window visibility on to Cheats.SetDebugWindowVisibility.
 */
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Debug
{
	public sealed class SetDebugWindowVisibilityCommand : ICommand<SetDebugWindowVisibilityParameters>
	{
		private readonly Cheats _cheats;

		public SetDebugWindowVisibilityCommand(Cheats cheats)
		{
			_cheats = cheats;
		}

		public void Execute(SetDebugWindowVisibilityParameters parameters)
		{
			_cheats.SetDebugWindowVisibility(parameters.Visible);
		}
	}
}
