using System;

namespace Aftermath.Common.Net {
    [Flags]
    public enum ServerPacketContent : byte {
        /// <summary>
        /// Byte flags: Meta | GamePlay = 1 | 8 = 9; bits 4 to 7 are still unassigned.
        /// </summary>
        Meta = 0b_0000_00000001,
        StringIntMap = 0b_0000_00000010,
        RuleBook = 0b_0000_00000100,
        GamePlay = 0b_0000_00001000,
        /// <summary>
        /// The names the client reads the same bits by.
        /// </summary>
        BookOnNumbers = StringIntMap,
        Rules = RuleBook,
        Gameplay = GamePlay,
        Replication = GamePlay
    }
}
