/*
 * Bit flags meant to be combined: RoomEvent | Sale equals 1 + 16 = 17, and None is zero.
 */
namespace BB.Bingo.RoomBasis.PreGameRack.Mods.Common {
    using System;

    [Flags]
    public enum PreGameRackModFlags {
        None = 0,
        RoomEvent = 1 << 0,
        MegaEvent = 1 << 1,
        FreeRound = 1 << 2,
        Quest = 1 << 3,
        Sale = 1 << 4,
        Boost = 1 << 5,
        RoomFeatureEvent = 1 << 6,
    }
}
