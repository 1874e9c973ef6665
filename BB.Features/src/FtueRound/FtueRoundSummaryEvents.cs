namespace BB.Features.FtueRound
{
    /// <summary>
    /// Event names posted by the summary view; handlers match on these strings.
    /// </summary>
    public class FtueRoundSummaryEvents
    {
        #region Chest events

        /// <summary>
        /// A number of chests for the computed nod are changed after click.
        /// </summary>
        public const string ChestAmountChanged = "chestAmountChanged";

        #endregion

        #region Card reward events

        /// <summary>
        /// Experience flying from the card ends.
        /// </summary>
        public const string ExperienceFromCardFlyEnded = "expFromCardFlyEnded";

        #endregion

        #region Chest rewards events

        /// <summary>
        /// Coin flying from chest ends.
        /// </summary>
        public const string CoinFromChestFlyEnded = "coinFromChestFlyEnded";

        /// <summary>
        /// Coin flying from chest starts.
        /// </summary>
        public const string CoinFromChestFlyStarted = "coinFromChestFlyStarted";

        /// <summary>
        /// Credit flying from chest ends.
        /// </summary>
        public const string CreditFromChestFlyEnded = "creditFromChestFlyEnded";

        /// <summary>
        /// Credit flying from chest starts.
        /// </summary>
        public const string CreditFromChestFlyStarted = "creditFromChestFlyStarted";

        /// <summary>
        /// Powerup flying from chest ends.
        /// </summary>
        public const string PowerupFromChestFlyEnded = "powerupFromChestFlyEnded";

        /// <summary>
        /// Powerup flying from chest starts.
        /// </summary>
        public const string PowerupFromChestFlyStarted = "powerupFromChestFlyStarted";

        /// <summary>
        /// Double payout flying from chest ends.
        /// </summary>
        public const string DoublePayoutFlyEnded = "doublePayoutFlyEnded";

        /// <summary>
        /// Collection item from chest flying ends.
        /// </summary>
        public const string CollectionItemFromChestFlyEnded = "collectionItemFromChestFlyEnded";

        /// <summary>
        /// Collection item from chest flying starts.
        /// </summary>
        public const string CollectionItemFromChestFlyStarted = "collectionItemFromChestFlyStarted";
        #endregion

        #region Collection item events

        /// <summary>
        /// Collection item from card flying ends.
        /// </summary>
        public const string CollectionItemFromCardFlyEnded = "collectionItemFromCardFlyEnded";

        /// <summary>
        /// Collection item from card flying starts.
        /// </summary>
        public const string CollectionItemFromCardFlyStarted = "collectionItemFromCardFlyStarted";

        #endregion

        #region Bingo events

        /// <summary>
        /// Credit flying from bingo ends.
        /// </summary>
        public const string CreditFromBingoFlyEnded = "creditFromBingoFlyEnded";

        /// <summary>
        /// Credit flying from bingo starts.
        /// </summary>
        public const string CreditFromBingoFlyStarted = "creditFromBingoFlyStarted";

        /// <summary>
        /// Coins flying from bingo starts.
        /// </summary>
        public const string CoinsFromBingoAndDaubsFlyStarted = "coinsFromBingoFlyStarted";

        /// <summary>
        /// Coins flying from bingo ends.
        /// </summary>
        public const string CoinsFromBingoAndDaubsFlyEnded = "coinsFromBingoFlyEnded";

        /// <summary>
        /// Experience flying from bingo ends.
        /// </summary>
        public const string ExperienceFromBingoFlyEnded = "xpFromBingoFlyEnded";

        #endregion

        /// <summary>
        /// The summary was ended.
        /// </summary>
        public const string RoundSummaryEnded = "roundSummaryEnded";

        /// <summary>
        /// Collection item states.
        /// </summary>
        public const string CollectionItemShown = "collectionItemShown";

        /// <summary>
        /// The unlock animation has ended.
        /// </summary>
        public const string UnlockFlyEnded = "unlockFlyEnded";
    }
}
