/*
 * Records each formatted message in memory instead of writing it anywhere. The message, its tag
 * and the game tick go into three lists that share an index. The tick is 0 until AttachToGameState
 * supplies a GameState.
 */
using System;
using System.Collections.Generic;


namespace Aftermath.Common.Logging
{
	public sealed class GameLog: Log
	{
		[Flags]
		public enum Tags
		{
			Debug = 1 << 1,
			Info = 1 << 2,
			Warning = 1 << 3,
			Error = 1 << 4,
		}
		
		private readonly Log _wrappedLog;
		
		private GameState _gs;

		public readonly List<string> Messages = new List<string>();
		public readonly List<int> MessageTicks = new List<int>();
		public readonly List<Tags> MessageTags = new List<Tags>();

		
		public GameLog(Log log)
		{
			_wrappedLog = log;
		}

		
		public void AttachToGameState(GameState gs)
		{
			_gs = gs;
		}

		
		public override void Debug(string format, params object[] args)
		{
			Log(Tags.Debug, format, args);
		}
		
		
		public override void Info(string format, params object[] args)
		{
			Log(Tags.Info, format, args);
		}


		public override void Warning(string format, params object[] args)
		{
			Log(Tags.Warning, format, args);
		}


		public override void Error(string format, params object[] args)
		{
			Log(Tags.Error, format, args);
		}

		
		private void Log(Tags tags, string format, params object[] args)
		{
			// The message is formatted eagerly, so a format string that does not match args throws
			// here.
			var res = string.Format(format, args);
			MessageTicks.Add(_gs == null ? 0 : _gs.Time);
			MessageTags.Add(tags);
			Messages.Add(res);
		}
	}
}
