/*
 * Holds fixed values for the pre-game rack: timeouts, the card limit, display titles and format
 * patterns. It also holds two orderings of rack mod flags, one for card purchases and one for
 * bundle purchases.
 */
using BB.Bingo.RoomBasis.PreGameRack.Mods.Common;

namespace BB.Bingo.RoomBasis.PreGameRack.Common
{
    internal class PreGameRackConstants
    {
        public const int UpdateTimeout = 1000;
        public const int NoModsUpdateTimeout = 3000;
        public const int UpdateTipsTimeout = 9000;
        /// <summary>
        /// This matches the 4 named in FreeRoundTitleText. Changing one without the other makes
        /// that title wrong.
        /// </summary>
        public const int MaxCardsAmount = 4;

        public const string NormalTitleText = "Select Number Of Cards";
        public const string FreeRoundTitleText = "Play with up to 4 FREE Cards!";
        public const string MegaEventTitleText = "MEGA EVENT!";
        public const string RoomEventTitleText = "Room Event!";
        public const string WaitRoundStartTitleText = "A New Round Will Start Soon!";
        public const string RoomInformationTitleText = "Room Information";
        public const string RoundsRemainingTodayText = "Rounds Remaining Today:";

        public const string LastChanceText = "Last Chance!";
        /// <summary>
        /// These are composite format strings, so {0} and {1} must be filled by string.Format or an
        /// equivalent, in the order shown.
        /// </summary>
        public const string TimeRemainingTextPattern = "{0} Left!";
        public const string SaleTextPattern = "{0} Time Left {1}";
        public const string BoostTextPattern = "{0} Boost Active for {1}";
        public const string InfiniteBoostTextPattern = "{0} Boost Active";
        public const string FreeRoundBottomTextPattern = "Free Round Expires in: {0}";

        public static readonly PreGameRackModFlags[] PurchaseCardsRackModsOrder =
        {
            PreGameRackModFlags.RoomFeatureEvent,
            PreGameRackModFlags.FreeRound,
            PreGameRackModFlags.Quest,
            PreGameRackModFlags.Boost,
            PreGameRackModFlags.Sale,
        };

        /// <summary>
        /// Lists the same five flags as PurchaseCardsRackModsOrder, but with FreeRound and
        /// RoomFeatureEvent swapped at the front.
        /// </summary>
        public static readonly PreGameRackModFlags[] PurchaseBundlesRackModsOrder =
        {
            PreGameRackModFlags.FreeRound,
            PreGameRackModFlags.RoomFeatureEvent,
            PreGameRackModFlags.Quest,
            PreGameRackModFlags.Boost,
            PreGameRackModFlags.Sale,
        };
    }
}
