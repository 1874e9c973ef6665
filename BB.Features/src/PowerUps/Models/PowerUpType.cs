
/*
 * Power-up kinds with explicit numbers, so inserting or reordering members leaves existing values
 * unchanged.
 */
namespace BB.Features.PowerUps.Models
{
    public enum PowerUpType
    {
        /// <summary>
        /// GenericIcon is 0, so it is also the default value.
        /// </summary>
        GenericIcon = 0,
        SingleDaub = 1,
        DoubleDaub = 2,
        MoneySquare = 3,
        InstantWin = 4,
        TreasureSquare = 5,
        DoubleXp = 6,
        DoubleWinnings = 7,
        SuperCharger = 8,
        /// <summary>
        /// No member has the value 9, the gap between SuperCharger and TripleDaub, so casting 9
        /// gives an unnamed value.
        /// </summary>
        TripleDaub = 10,
        CardShuffle = 11,
        ScatterDaub = 12,
        ComingSoon = 13,
        WildDaub = 14,
        Pirate = 15,
        Lightning = 16,
        CustomChest = 17,
        DoubleExperience = 18,
        DoublePayout = 19,
        Generic = 20,
        NONE = 21,
        SuperBoost = 22,
        Treasure = 23,
        Undefined = 24,
        wildDaubOneNumber = 25,
        // The quick pick BB.Bingo's dynamic pattern daub strategy checks for: a power-up of its own.
        QuickPick = 1421
    }
}
