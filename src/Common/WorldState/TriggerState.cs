/*
 * Trigger state bit flags; Pulled and PulledPreviously can be set together.
 */
using System;

namespace Aftermath.Common.WorldState {
    [Flags]
    public enum TriggerState {
        Pulled = 0b_001,
        Cancel  = 0b_010,
        PulledPreviously = 0b_100
    }
}
