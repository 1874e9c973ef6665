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
        public FeatureComponentsBinderParameters(bool enableActionServerNotification = true, FeaturedViewFacadeParameters viewFacadeParameters = null)
        {
            EnableActionServerNotification = enableActionServerNotification;
            ViewFacadeParameters = viewFacadeParameters ?? FeaturedViewFacadeParameters.FeaturedSystemView;
        }
    }
}
