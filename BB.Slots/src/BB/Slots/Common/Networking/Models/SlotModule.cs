/*
 * Names the slot module ids that come from the server; each number is the value the server uses,
 * so changing a member's number would make it no longer match.
 */
namespace BB.Slots.Common.Networking.Models
{
    /// <summary>
    /// Undefined is the zero value, so an unset or default SlotModule reads as Undefined.
    /// </summary>
    public enum SlotModule
    {
        /// <summary>
        /// Module ids come from the server and are not contiguous; new modules need their explicit
        /// server value.
        /// </summary>
        Undefined = 0,
        Spin = 1,
        ScatterGame = 3,
        /// <summary>
        /// ScatterPickGame has the same value, 3, as ScatterGame, so the two compare equal and
        /// ToString on that value may give either name.
        /// </summary>
        ScatterPickGame = ScatterGame,
        BonusSpin = 6,
        Cheat = 7,
        BigWheel = 8,
        Anticipation = 9,
        MysterySymbols = 11,
        WildReelsV1 = 12,
        SuperStack = 13,
        Jackpots = 14,
        Nudge = 16,
        Payline = 18,
        Reelswap = 20,
        MemoryScatterGame = 21,
        Tumble = 22,
        PersonalProgressive = 23,
        WildReelsV2 = 24,
        LockedSymbolsBonusSpin = 25,
        PersonalProgressiveV2 = 28,
        MiniGame = 29,
        LockedSymbols = 31,
        RewardsV2 = 33,
        SuperStackV2 = 34,
        BonusWheel = 35,
        PickFreeSpins = 36,
        ExpandingWild = 38,
        JackpotsV2 = 42,
        TransferringSymbols = 45,
        BlitzyTreasure = 46,
        AnimatingReels = 47
    }
}
