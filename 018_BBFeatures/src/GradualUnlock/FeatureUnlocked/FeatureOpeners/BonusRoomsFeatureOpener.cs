using BB.Features.FeaturedDocks;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.FeatureUnlocked.FeatureOpeners
{
    /// <summary>
    /// Opener matched only for bonus rooms. Both injected dependencies are stored here, but neither
    /// is used in the members shown.
    /// </summary>
    internal class BonusRoomsFeatureOpener : IGradualUnlockFeatureOpener
    {
        private readonly IFeaturedDocksSettings _featuredDocksSettings;
        private readonly FeaturedDockEventAggregator _featuredDockEventAggregator;

        public BonusRoomsFeatureOpener(IFeaturedDocksSettings featuredDocksSettings, FeaturedDockEventAggregator featuredDockEventAggregator)
        {
            _featuredDocksSettings = featuredDocksSettings;
            _featuredDockEventAggregator = featuredDockEventAggregator;
        }

        public bool CanOpen(GradualUnlockFeature feature)
        {
            return feature == GradualUnlockFeature.BonusRooms;
        }
    }
}
