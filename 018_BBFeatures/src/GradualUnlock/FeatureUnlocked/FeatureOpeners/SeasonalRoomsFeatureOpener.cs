using BB.Features.FeaturedDocks;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.FeatureUnlocked.FeatureOpeners
{
    /// <summary>
    /// Opener matched only for seasonal rooms. The aggregator is stored but not used in the members
    /// shown.
    /// </summary>
    internal class SeasonalRoomsFeatureOpener : IGradualUnlockFeatureOpener
    {
        private readonly FeaturedDockEventAggregator _featuredDockEventAggregator;

        public SeasonalRoomsFeatureOpener(FeaturedDockEventAggregator featuredDockEventAggregator)
        {
            _featuredDockEventAggregator = featuredDockEventAggregator;
        }

        public bool CanOpen(GradualUnlockFeature feature)
        {
            return feature == GradualUnlockFeature.SeasonalRooms;
        }
    }
}
