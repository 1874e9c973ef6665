
/*
 * Extension methods that downcast a general Badge to the subclass that a given badge kind carries,
 * so callers can read its extra data. Each one is a direct cast, so a badge of the wrong runtime
 * type throws InvalidCastException instead of returning null.
 */
namespace BB.Features.FeaturedDocks.Models
{
    public static class BadgeExtensions
    {
        /// <summary>
        /// AsClosing, AsSale and AsExpiredIn all cast to TimeBadge; only the caller's knowledge of
        /// the badge type tells them apart.
        /// </summary>
        public static TimeBadge AsClosing(this Badge badge)
        {
            return (TimeBadge)badge;
        }

        internal static TimeBadge AsSale(this Badge badge)
        {
            return (TimeBadge)badge;
        }

        public static TimeBadge AsExpiredIn(this Badge badge)
        {
            return (TimeBadge)badge;
        }

        public static AmountBadge AsNewCounter(this Badge badge)
        {
            return (AmountBadge)badge;
        }

        public static DataBadge<TData> AsDataBadge<TData>(this Badge badge)
            where TData : class
        {
            return (DataBadge<TData>)badge;
        }

        internal static EventBadge AsEvent(this Badge badge)
        {
            return (EventBadge)badge;
        }

        public static AvailableItemBadge AsNewItemAvailable(this Badge badge)
        {
            return (AvailableItemBadge)badge;
        }

        internal static ProgressBarBadge AsProgressBar(this Badge badge)
        {
            return (ProgressBarBadge)badge;
        }

        internal static CurrentMissionBadge AsCurrentMission(this Badge badge)
        {
            return (CurrentMissionBadge)badge;
        }

        internal static LevelAvailableBadge AsLevelAvailable(this Badge badge)
        {
            return (LevelAvailableBadge)badge;
        }
    }
}
