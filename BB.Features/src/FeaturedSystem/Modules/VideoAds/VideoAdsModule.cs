/*
 * Registers the video-ad navigation handler and its link preloader, so that both are resolved
 * through their interfaces.
 */
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.GameLinks.Preloading;
using BB.Features.FeaturedSystem.Modules.VideoAds.Actions;
using BB.Features.FeaturedSystem.Modules.VideoAds.Preloading;
using Ioc;


namespace BB.Features.FeaturedSystem.Modules.VideoAds
{
    [RegisterModule(true)]
    internal class VideoAdsModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IVideoAdsNavigationHandler, VideoAdsNavigationHandler>();
            // Registered as one IGameLinkNavigationActionPreloader among possibly others; it
            // declares VideoAds as the link type it handles.
            container.Register<IGameLinkNavigationActionPreloader, VideoAdsNavigationActionHandlerPreloader>();
        }
    }
}
