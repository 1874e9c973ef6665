/*
 * Defines pick game milestones and reward types with explicit integer values; Undefined is zero in
 * both.
 */
namespace BB.Slots.Features.PickGames.Common.Models
{
    public enum PickMilestone
    {
        Undefined = 0,
        Start = 1,
        Restore = 2,
        Picking = 3,
        Picked = 4,
        /// <summary>
        /// These six names are aliases sharing the values of Start and Restore, so a switch cannot
        /// list an alias and its target as separate cases, and ToString on such a value may give
        /// either name.
        /// </summary>
        Init = Start,
        Started = Start,
        StartedFirstRound = Start,
        InitialResults = Restore,
        Restored = Restore,
        RestoredOrRoundFinished = Restore,
    }

    public enum PickGameRewardType
    {
        Undefined = 0,
        Credits = 1,
        /// <summary>
        /// Values jump from 1 to 3, so no reward type has the value 2.
        /// </summary>
        Powerups = 3,
        Coins = 4,
        Collection = 5,
        Multiplier = 6,
        Spins = 7,
        MultiplierV2 = 8,
        Wild = 9,
        StartBonusSpins = 10,
        CollectionItem = 11,
        ExtraPick = 12,
        Credit = 13,
        BonusGame = 14,
        AlbumSticker = 15,
        AlbumChest = 16,
        MultiplierStreak = 17,
    }
}
