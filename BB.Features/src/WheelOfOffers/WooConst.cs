/*
 * Holds the wheel-of-offers constants: display strings, format patterns, animation timings, layout
 * factors and lookup tables that map reward and power-up types to labels. The tables are static
 * dictionaries read with the indexer, so a type with no entry throws KeyNotFoundException rather
 * than falling back to a default label.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;

namespace BB.Features.WheelOfOffers
{
    public class WooConst
    {
        public const string DefaultProgressName = "Duplicate Items";

        /// <summary>
        /// This is a format pattern. Formatting it with 3 gives "3 Duplicate Items".
        /// </summary>
        public const string TierProgressName = "{0} Duplicate Items";

        public const int ProgressUpdateDelta = 1;

        public const int ProgressUpdateDuration = 800;

        public const int FadeDuration = 200;

        /// <summary>
        /// FadeFrom and FadeTo bound a fade from 0 to 1.
        /// </summary>
        public const int FadeFrom = 0;

        public const int FadeTo = 1;

        /// <summary>
        /// This name is also used by WheelRewardItemView's SceneResource attribute, so renaming it
        /// changes which scene that view loads.
        /// </summary>
        public const string ItemBgSceneName = "item_base.object";

        /// <summary>
        /// This is a format pattern. Formatting it with "5" gives "Last chance to use 5 tier
        /// duplicates!".
        /// </summary>
        public const string LastChanceWheelWarningPattern = "Last chance to use {0} tier duplicates!";

        public const float DublicateCollectionItemScale = 0.63f;

        public const int WheelSectorsCount = 5;

        /// <summary>
        /// The three rotation values are in milliseconds, going by their Ms suffix.
        /// </summary>
        public const int WheelRotationStartDelayMs = 1000;

        public const int WheelRotationDurationMs = 3000;

        public const int WheelRotationBeforeCloseDelayMs = 2000;

        public const int WheelAngleToSound = 5;

        public const string WheelHideState = "hide";

        public const int MinutesPerHour = 60;

        public const int HoursPerDay = 24;

        /// <summary>
        /// RewardMinutesLimit is 90 and RewardHoursLimit is 48. They sit next to MinutesPerHour
        /// (60) and HoursPerDay (24).
        /// </summary>
        public const int RewardMinutesLimit = 90;

        public const int RewardHoursLimit = 48;

        public const string SecondDescr = "Second";

        public const string MinuteDescr = "Minute";

        public const string HourDescr = "Hour";

        public const string DayDescr = "Day";

        /// <summary>
        /// An embedded "\n" splits a label over two lines. Collection and DynamicCollection share
        /// the same text. RewardType.Powerups has no entry here, so it cannot be looked up in this
        /// table.
        /// </summary>
        public static readonly Dictionary<RewardType, string> WheelOffersRewardTexts
            = new Dictionary<RewardType, string>
              {
                  [RewardType.Xp]             = "XP Offer",
                  [RewardType.Coins]          = "Coins Offer",
                  [RewardType.Credits]        = "Credits Offer",
                  [RewardType.BingoRound]     = "Bingo Round Offer",
                  [RewardType.RoomPoints]     = "Room Points Offer",
                  [RewardType.BoostDaubAlert] = "Daub Alert\nBoost Offer",
                  [RewardType.BoostDoubleXp]  = "Double XP\nBoost Offer",
                  [RewardType.BoostEliteConsumable]  = "Elite Consumable Offer",
                  [RewardType.Collection]            = "Collection Item\nOffer",
                  [RewardType.DynamicCollection]     = "Collection Item\nOffer",
              };

        /// <summary>
        /// GenericIcon and CardShuffle map to empty strings. Their lookup succeeds but yields no
        /// visible text.
        /// </summary>
        public static readonly Dictionary<PowerUpType, string> WheelOffersPowerUpsTexts
            = new Dictionary<PowerUpType, string>
              {
                  [PowerUpType.GenericIcon]      = "",
                  [PowerUpType.CardShuffle]      = "",
                  [PowerUpType.DoubleDaub]       = "Double Daub Power-Up Offer",
                  [PowerUpType.DoubleWinnings]   = "Double Winnings Power-Up Offer",
                  [PowerUpType.DoubleXp]         = "Double XP Power-Up Offer",
                  [PowerUpType.InstantWin]       = "Instant Win Power-Up Offer",
                  [PowerUpType.ScatterDaub]      = "Scatter Daub Power-Up Offer",
                  [PowerUpType.SingleDaub]       = "Single Daub Power-Up Offer",
                  [PowerUpType.SuperCharger]     = "Super Charger Power-Up Offer",
                  [PowerUpType.TreasureSquare]   = "Treasure Square Power-Up Offer",
                  [PowerUpType.TripleDaub]       = "Triple Daub Power-Up Offer",
                  [PowerUpType.MoneySquare]      = "Coin Square Power-Up Offer",
                  [PowerUpType.WildDaub]         = "Wild Daub Power-Up Offer",
              };

        /// <summary>
        /// This table must stay declared above PopupRewardNames. Static field initializers run in
        /// textual order, and PopupRewardNames reads this table while it is being built. Moved
        /// below, that read would hit a null table and make the type initializer throw.
        /// </summary>
        public static readonly Dictionary<PowerUpType, string> PopupPowerUpsTexts
            = new Dictionary<PowerUpType, string>
              {
                  [PowerUpType.GenericIcon]      = "Power-Ups",
                  [PowerUpType.CardShuffle]      = "Card Shuffle",
                  [PowerUpType.SingleDaub]       = "Single Daub",
                  [PowerUpType.DoubleDaub]       = "Double Daubs",
                  [PowerUpType.TripleDaub]       = "Triple Daubs",
                  [PowerUpType.ScatterDaub]      = "Scatter Daub",
                  [PowerUpType.WildDaub]         = "Wild Daub",
                  [PowerUpType.DoubleWinnings]   = "Double Winnings",
                  [PowerUpType.DoubleXp]         = "Double XP",
                  [PowerUpType.InstantWin]       = "Instant Win",
                  [PowerUpType.SuperCharger]     = "Super Charger",
                  [PowerUpType.TreasureSquare]   = "Treasure Square",
                  [PowerUpType.MoneySquare]      = "Coin Square",
              };

        /// <summary>
        /// There are no Collection or DynamicCollection entries, so those types throw on lookup
        /// here. The Powerups label is copied from the GenericIcon entry, "Power-Ups".
        /// </summary>
        public static readonly Dictionary<RewardType, string> PopupRewardNames
            = new Dictionary<RewardType, string>
              {
                  [RewardType.Xp]                = "XP",
                  [RewardType.Coins]             = "Coins",
                  [RewardType.Credits]           = "Credits",
                  [RewardType.BingoRound]        = "Bingo Round",
                  [RewardType.RoomPoints]        = "Bingo Points",
                  [RewardType.Powerups]          = PopupPowerUpsTexts[PowerUpType.GenericIcon],
                  [RewardType.BoostDaubAlert]    = "Daub Alert",
                  [RewardType.BoostDoubleXp]     = "Double XP",
                  [RewardType.BoostEliteConsumable]     = "Elite Access",
              };

        public const float PopupItemsSpacingFactor = 0.07f;

        /// <summary>
        /// This is a format pattern. Formatting it with 2 gives "sector2".
        /// </summary>
        public const string PopupSectorColorFormat = "sector{0}";
    }
}
