using System;

namespace BB.Features.FeaturedDocks.Models
{
    /// <summary>
    /// The card kinds of the featured docks: the badge a card shows, its size and its badge state,
    /// with the conversions from the numbers the server sends (flag_type, card_size, badge_state).
    /// </summary>
    public static class CardInfo
    {
        /// <summary>
        /// None (0) is no flag; a flag number the client doesn't know becomes Undefined.
        /// </summary>
        public enum BadgeType
        {
            None,
            New,
            Elite,
            Closing,
            Sale,
            Classic,
            Event,
            Expired,
            ExpiredIn,
            NewCounter,
            NewItemAvailable,
            LevelAvailable,
            CurrentMission,
            ProgressBar,
            Data,
            Start,
            Summary,
            Arrow,
            Label,
            CookFirstTime,
            ReadyToCook,
            ReadyToCookFirstTimePlayer,
            ReadyToCookIgnoringCappedItems,
            AllReadyToCookIgnoringCappedItems,
            ExpiresIn,
            Sold,
            Custom,
            ExpireSoon,
            ExpirationCounter,
            NewItemsCounter,
            CraftItemCounter,
            ExpiredApplication,
            RemainingTime,
            NewCount,
            Undefined
        }

        /// <summary>
        /// Unknown (0) is a size the client doesn't know; the grouped pages send Small (1).
        /// </summary>
        public enum Size
        {
            Unknown,
            Small,
            Medium,
            Large,
            FullPage
        }

        /// <summary>
        /// Default (0) is also what a missing badge_state becomes.
        /// </summary>
        public enum BadgeState
        {
            Default,
            Collect,
            AvailableForChange
        }

        public static BadgeType ToBadgeType(int flagType)
        {
            return Enum.IsDefined(typeof(BadgeType), flagType) ? (BadgeType)flagType : BadgeType.Undefined;
        }

        public static Size ToSize(int cardSize)
        {
            return Enum.IsDefined(typeof(Size), cardSize) ? (Size)cardSize : Size.Unknown;
        }
    }
}
