/*
 * Turns raw stopwatch ticks into whole microseconds, multiplying before dividing to avoid losing
 * sub-tick precision.
 */
using System.Diagnostics;

namespace Aftermath.Common.Extensions {
	public static class StopwatchExt {
		public static long GetElapsedμs(this Stopwatch stopwatch) {
			return stopwatch.ElapsedTicks * 1000000 / Stopwatch.Frequency;
		}
	}
}
