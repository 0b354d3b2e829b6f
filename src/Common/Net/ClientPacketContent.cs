using System;

namespace Aftermath.Common.Net {
    [Flags]
    public enum ClientPacketContent : byte {
        /// <summary>
        /// Flag bits in one byte: Auth | GamePlay = 1 | 4 = 5.
        /// </summary>
        Auth = 0b_000_00000001,
        Ready = 0b_000_00000010,
        GamePlay = 0b_000_00000100,
        /// <summary>
        /// The names the server and client read the same bits by: the client acknowledges the rules
        /// (ready to present) with Ready, and its input packets carry GamePlay.
        /// </summary>
        Rules = Ready,
        HasPresentationReady = Ready,
        HasInput = GamePlay
    }
}
