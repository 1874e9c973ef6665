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
        /// <summary>
        /// Set by the big win wheels' purchase button, whose content shows no background.
        /// </summary>
        public bool IsBackgroundHidden;
        /// <summary>Set when the content is bound as an overlay (the featured system's trigger-driven decoration).</summary>
        public bool IsOverlay;
        public FeatureComponentsBinderParameters(bool enableActionServerNotification = true, FeaturedViewFacadeParameters viewFacadeParameters = null, bool ignoreCreativeAssetsTargetCondition = false, bool isBackgroundHidden = false, bool isOverlay = false)
        {
            IsOverlay = isOverlay;
            IgnoreCreativeAssetsTargetCondition = ignoreCreativeAssetsTargetCondition;
            EnableActionServerNotification = enableActionServerNotification;
            IsBackgroundHidden = isBackgroundHidden;
            ViewFacadeParameters = viewFacadeParameters ?? FeaturedViewFacadeParameters.FeaturedSystemView;
        }
    }
}
