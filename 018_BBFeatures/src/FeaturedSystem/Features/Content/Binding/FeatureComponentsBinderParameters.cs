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
        /// Set by the big win wheels' purchase button, whose content shows no background.
        /// </summary>
        public bool IsBackgroundHidden;
        public FeatureComponentsBinderParameters(bool enableActionServerNotification = true, FeaturedViewFacadeParameters viewFacadeParameters = null, bool isBackgroundHidden = false)
        {
            EnableActionServerNotification = enableActionServerNotification;
            IsBackgroundHidden = isBackgroundHidden;
            ViewFacadeParameters = viewFacadeParameters ?? FeaturedViewFacadeParameters.FeaturedSystemView;
        }
    }
}
