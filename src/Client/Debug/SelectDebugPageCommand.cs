/*
 * Forwards a page selection request to DebugWindow.SetPage.
 */
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Debug
{
	public sealed class SelectDebugPageCommand : ICommand<TrySelectDebugPageParameters>
	{
		private readonly DebugWindow _debugWindow;

		public SelectDebugPageCommand(DebugWindow debugWindow)
		{
			_debugWindow = debugWindow;
		}

		public void Execute(TrySelectDebugPageParameters parameters)
		{
			// The parameter type is not nullable, so this path never clears the selection, and a
			// request for a disabled page is ignored by SetPage.
			_debugWindow.SetPage(parameters.DebugPageId);
		}
	}
}
