/*
 * A Log subclass whose four overrides all have empty bodies, so any message sent to it is dropped.
 */
using Aftermath.Common.Logging;

namespace Aftermath.Client.Logs
{
	public class GameplayLog : Log
	{
		public override void Debug(string format, params object[] args) { }
		public override void Info(string format, params object[] args) { }
		public override void Warning(string format, params object[] args) { }
		public override void Error(string format, params object[] args) { }
	}
}
