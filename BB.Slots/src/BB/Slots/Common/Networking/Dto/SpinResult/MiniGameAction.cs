/*
 * Serializable mini game action kinds with explicit values. Undefined is 0 and is therefore the
 * default, and no member has the value 2 or 5.
 */
using System;

namespace BB.Slots.Common.Networking.Dto.SpinResult
{
    [Serializable]
    public enum MiniGameAction
    {
        Undefined = 0,
        Coins = 1,
        Cross = 3,
        Coins2 = 4,
        BetMultiplier = 6,
        FreeSpins = 7,
        Multiplier = 8,
        Wild = 9,
        StartBonusSpins = 10,
        CollectionItem = 11,
        ExtraPick = 12,
        Credit = 13,
        BonusGame = 14,
        AlbumSticker = 15,
        AlbumChest = 16,
        MultiplierStreak = 17
    }
}
