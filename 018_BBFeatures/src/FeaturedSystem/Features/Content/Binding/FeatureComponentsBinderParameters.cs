using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Views;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    /// <summary>
    /// Defaults: server notification on, and the featured-system view facade when none is given.
    /// </summary>
    public class FeatureComponentsBinderParameters
    {
        public bool EnableActionServerNotification;
        public FeaturedViewFacadeParameters ViewFacadeParameters;
        public IComponentActionHandler[] CustomHandlers;
        /// <summary>
        /// Set by views that bind creatives whatever their assets' target condition (the daily
        /// wheel's purchase button).
        /// </summary>
        public bool IgnoreCreativeAssetsTargetCondition;
        public FeatureComponentsBinderParameters(bool enableActionServerNotification = true, FeaturedViewFacadeParameters viewFacadeParameters = null, bool ignoreCreativeAssetsTargetCondition = false)
        {
            IgnoreCreativeAssetsTargetCondition = ignoreCreativeAssetsTargetCondition;
            EnableActionServerNotification = enableActionServerNotification;
            ViewFacadeParameters = viewFacadeParameters ?? FeaturedViewFacadeParameters.FeaturedSystemView;
        }
    }
}
