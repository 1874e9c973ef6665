namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views
{
    /// <summary>
    /// The call form PlayWonAnimation that the items-won state view uses for PlayItemWonAnimation.
    /// </summary>
    public static class CollectionFlyRewardViewExtensions
    {
        public static void PlayWonAnimation(this ICollectionFlyRewardView view) => view.PlayItemWonAnimation();
    }
}
