/*
 * Holds static lookup tables for power-ups: display names, rarity per type, a fixed list of the
 * ten types whose rarity is not Seasonal, and display names per rarity. Each table has its own key
 * set, so a type present in one table is not guaranteed to be in another.
 */
using System.Collections.Generic;
using BB.Features.PowerUps.Models;

namespace BB.Features.PowerUps
{
    public static class PowerUpsHelper
    {
        /// <summary>
        /// The indexer throws KeyNotFoundException for a type with no entry in PowerUpName, so
        /// callers must pass one of its fifteen keys.
        /// </summary>
        public static string NameOf(PowerUpType powerUp)
        {
            return PowerUpName[powerUp];
        }

        /// <summary>
        /// Display text need not match the enum name: MoneySquare shows as "Coin Square" and
        /// TripleDaub as "Triple Daubs".
        /// </summary>
        static readonly Dictionary<PowerUpType,string> PowerUpName = new Dictionary<PowerUpType, string>
        {
            [PowerUpType.GenericIcon] = "Power-Ups",
            [PowerUpType.SingleDaub] = "Single Daub",
            [PowerUpType.DoubleDaub] = "Double Daub",
            [PowerUpType.MoneySquare] = "Coin Square",
            [PowerUpType.InstantWin] = "Instant Win",
            [PowerUpType.TreasureSquare] = "Treasure Square",
            [PowerUpType.DoubleXp] = "Double XP",
            [PowerUpType.DoubleWinnings] = "Double Winnings",
            [PowerUpType.SuperCharger] = "Super Charger",
            [PowerUpType.TripleDaub] = "Triple Daubs",
            [PowerUpType.CardShuffle] = "Card Shuffle",
            [PowerUpType.ScatterDaub] = "Scatter Daub",
            [PowerUpType.WildDaub] = "Wild Daub",
            [PowerUpType.Pirate] = "Instant Waste",
            [PowerUpType.Lightning] = "Instant Rock"
        };

        /// <summary>
        /// GenericIcon has no entry here, so indexing this table with it throws
        /// KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<PowerUpType, PowerUpRarity> PowerUpsRarity = new Dictionary<PowerUpType, PowerUpRarity>
        {
            [PowerUpType.SingleDaub] = PowerUpRarity.Common,
            [PowerUpType.MoneySquare] = PowerUpRarity.Common,
            [PowerUpType.TreasureSquare] = PowerUpRarity.Common,
            [PowerUpType.DoubleDaub] = PowerUpRarity.Uncommon,
            [PowerUpType.DoubleXp] = PowerUpRarity.Uncommon,
            [PowerUpType.DoubleWinnings] = PowerUpRarity.Uncommon,
            [PowerUpType.InstantWin] = PowerUpRarity.Rare,
            [PowerUpType.SuperCharger] = PowerUpRarity.Rare,
            [PowerUpType.TripleDaub] = PowerUpRarity.Epic,
            [PowerUpType.WildDaub] = PowerUpRarity.Epic,
            [PowerUpType.Pirate] = PowerUpRarity.Seasonal,
            [PowerUpType.Lightning] = PowerUpRarity.Seasonal,
            [PowerUpType.CardShuffle] = PowerUpRarity.Seasonal,
            [PowerUpType.ScatterDaub] = PowerUpRarity.Seasonal,
            [PowerUpType.ComingSoon] = PowerUpRarity.Seasonal

        };

        /// <summary>
        /// Holds exactly the types that PowerUpsRarity maps to a rarity other than Seasonal, in the
        /// same order as PowerUpName.
        /// </summary>
        public static readonly IReadOnlyList<PowerUpType> StaticPowerUps = new[]
        {
            PowerUpType.SingleDaub,
            PowerUpType.DoubleDaub,
            PowerUpType.MoneySquare,
            PowerUpType.InstantWin,
            PowerUpType.TreasureSquare,
            PowerUpType.DoubleXp,
            PowerUpType.DoubleWinnings,
            PowerUpType.SuperCharger,
            PowerUpType.TripleDaub,
            PowerUpType.WildDaub
        };

        /// <summary>
        /// Covers all five rarities used in PowerUpsRarity, so any rarity read from that table has
        /// a name here.
        /// </summary>
        public static readonly IDictionary<PowerUpRarity, string> RarityNames =
            new Dictionary<PowerUpRarity, string>
            {
                [PowerUpRarity.Common] = "Common",
                [PowerUpRarity.Uncommon] = "Uncommon",
                [PowerUpRarity.Rare] = "Rare",
                [PowerUpRarity.Epic] = "Epic",
                [PowerUpRarity.Seasonal] = "Seasonal"
            };
    }
}
