/*
 * Defines the abstract logging calls; with Conditional, every call through a Log reference,
 * including to overrides, is removed unless its symbol is defined.
 */
using System.Diagnostics;

namespace Aftermath.Common.Logging
{
	public abstract class Log
	{
		[Conditional("LOGS_DEBUG")]
		public abstract void Debug(string format, params object[] args);

		
		[Conditional("LOGS_INFO")]
		public abstract void Info(string format, params object[] args);


		[Conditional("LOGS_WARNING")]
		public abstract void Warning(string format, params object[] args);


		[Conditional("LOGS_ERROR")]
		public abstract void Error(string format, params object[] args);
	}
}
