/*
 * A singleton log that discards every message. Its private constructor forces all callers to share
 * Instance.
 */
namespace Aftermath.Common.Logging
{
	public class NullLog: Log
	{
		public static readonly NullLog Instance = new NullLog();

		private NullLog() {}
		
		public override void Debug(string format, params object[] args)
		{
		}

		public override void Info(string format, params object[] args)
		{
		}

		public override void Warning(string format, params object[] args)
		{
		}

		public override void Error(string format, params object[] args)
		{
		}
	}
}
