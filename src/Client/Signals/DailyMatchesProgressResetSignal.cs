/*
 * Payload-free signal for the daily-matches progress reset event and action.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals {

    public sealed class DailyMatchesProgressResetSignal : Signal, IDailyMatchesProgressResetEvent, IDailyMatchesProgressResetAction
    {
    }

}
