/*
 * Registers the video ads services, controllers, commands and views in the IoC container.
 * Settings, initializer, SDK proxy, facade, recovery dispatcher, store update service, state
 * holder and analytics context are bound to the "Authenticated" lifetime scope. The other
 * registrations use the container's default lifetime. Success and failure reward messages flow
 * from VideoAdsMessagesListener, which records them, to the rewarding controllers and the
 * historical-messages command. Both of those consume the same topics.
 */
using BB.Features.Communication;
using BB.Features.Composition;
using BB.Features.Composition.Infra;
using BB.Features.Store.Extensions.VideoAds;
using BB.Features.Store.Extensions.VideoAds.Tile;
using BB.Features.Store.Extensions.VideoAds.Tile.Views;
using BB.Features.Store.Extensions.VideoAds.Tutorial;
using BB.Features.Store.Extensions.VideoAds.Tutorial.Views;
using BB.Features.VideoAds.Analytics;
using BB.Features.VideoAds.CollectRewardAnimation.Commands;
using BB.Features.VideoAds.CollectRewardAnimation.Views;
using BB.Features.VideoAds.Common;
using BB.Features.VideoAds.Communication;
using BB.Features.VideoAds.Rewarding;
using BB.Features.VideoAds.Rewarding.Commands;
using BB.Features.VideoAds.Rewarding.Communication;
using BB.Features.VideoAds.Rewarding.Controllers;
using BB.Features.VideoAds.SdkProxy;
using BB.IxtalorMessaging;
using BB.Utils;
using Ioc;
using Environment = BB.Environment;

namespace BB.Features.VideoAds.Composition
{
    public class VideoAdsModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // Each of these four is bound per "Authenticated" scope, so all consumers inside one
            // such scope share a single instance.
            builder.Register<IVideoAdsSettings, VideoAdsSettings>().InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<IVideoAdsInitializer, VideoAdsInitializer>().InstancePerMatchingLifetimeScope("Authenticated");
            // The SDK proxy interface is bound to VideoAdsSdkProxyStub here.
            builder.Register<IVideoAdsSdkProxy, VideoAdsSdkProxyStub>().InstancePerMatchingLifetimeScope("Authenticated");
            builder.RegisterForDecorating<IVideoAdsFacade, VideoAdsFacade>().InstancePerMatchingLifetimeScope("Authenticated");

            //rewarding
            builder.RegisterController<VideoAdsRewardingDeepLinkController>();
            builder.RegisterController<VideoAdsRewardingStoreController>();
            builder.Register<IVideoAdsRewardingConverter, VideoAdsRewardingConverter>();
            // One scoped instance is exposed under two interfaces. Check-updates processing and
            // recovery-event dispatching therefore work on the same object and its state.
            builder.Register<VideoAdsRewardingRecoveryEventDispatcher>().As<ICheckUpdatesResponseProcessor>().As<IVideoAdsRewardingRecoveryEventDispatcher>().InstancePerMatchingLifetimeScope("Authenticated");
            // Replays the reward topics that VideoAdsMessagesListener records, for a
            // caller-supplied view context.
            builder.Register<IVideoAdsProcessHistoricalMessagesCommand, VideoAdsProcessHistoricalMessagesCommand>();

            //collect reward animation
            builder.Register<IVideoAdsPathResolver, VideoAdsPathResolver>();
            builder.Register<IVideoAdsViewFactory, VideoAdsViewFactory>();
            // Views and popups are marked ExternallyOwned, unlike the other registrations.
            builder.Register<IVideoAdsCollectRewardAnimationPopup, VideoAdsCollectRewardAnimationPopup>().ExternallyOwned();
            builder.Register<IShowVideoAdsCollectRewardPopupCommand, ShowVideoAdsCollectRewardPopupCommand>();

            //analytics
            builder.Register<IVideoAdsAnalytics,VideoAdsAnalytics>();
            builder.Register<IVideoAdsApi, VideoAdsApi>();

            //IXTALOR Messaging
            builder.Register<IFeatureMessagesListener, VideoAdsMessagesListener>();

            //store
            builder.RegisterController<VideoAdsTilesController>().WithThreadEnvironment(Environment.Threads.Game);
            builder.Register<IVideoAdsTileView, VideoAdsTileView>().ExternallyOwned();
            builder.Register<IStoreVideoAdsUpdateService, StoreVideoAdsUpdateService>().InstancePerMatchingLifetimeScope("Authenticated");

            //tutorial
            builder.Register<IShowVideoAdsTutorialCommand, ShowVideoAdsTutorialCommand>();
            builder.Register<IVideoAdsTutorialTooltipView, VideoAdsTutorialTooltipView>().ExternallyOwned();

            //State Holder
            builder.Register<IVideoAdsStateHolder, VideoAdsStateHolder>().InstancePerMatchingLifetimeScope("Authenticated");

            //VideoAdsAnalyticsContext
            builder.Register<IVideoAdsAnalyticsContext, VideoAdsAnalyticsContext>().InstancePerMatchingLifetimeScope("Authenticated");
        }
    }
}
