/*
 * Registers the freebies feature's types in the IoC container. The tile view, the reward box and
 * VIP icon views, and the collect animation popup are marked ExternallyOwned, so their disposal is
 * left to the code that uses them. FreebieTileView does release its timer in OnDispose. The API,
 * analytics, path resolver, view factory, response converter, popup command and popup builder are
 * plain registrations. The tiles controller is registered through the feature-level
 * RegisterController helper.
 */
using BB.Features.Composition.Infra;
using BB.Features.Store.Extensions.Freebies.Analytics;
using BB.Features.Store.Extensions.Freebies.CollectRewards.Builders;
using BB.Features.Store.Extensions.Freebies.CollectRewards.Commands;
using BB.Features.Store.Extensions.Freebies.CollectRewards.Views;
using BB.Features.Store.Extensions.Freebies.CollectRewards.Views.Popups;
using BB.Features.Store.Extensions.Freebies.Common;
using BB.Features.Store.Extensions.Freebies.Communication;
using BB.Features.Store.Extensions.Freebies.Communication.Converters;
using BB.Features.Store.Extensions.Freebies.Tile;
using BB.Features.Store.Extensions.Freebies.Tile.Views;
using Ioc;

namespace BB.Features.Store.Extensions.Freebies.Composition
{
    internal class FreebiesModule: ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IFreebieTileView, FreebieTileView>().ExternallyOwned();
            // Called as a static method with its fully qualified class name, not in extension
            // syntax.
            BB.Features.Composition.Infra.ContainerExtensions.RegisterController<FreebieTilesController>(container);
            
            container.Register<IFreebiesApi, FreebiesApi>();
            container.Register<IFreebiesAnalytics, FreebiesAnalytics>();
            container.Register<IFreebiesPathResolver, FreebiesPathResolver>();
            container.Register<IFreebiesViewFactory, FreebiesViewFactory>();
            container.Register<ICollectFreebieResponseConverter, CollectFreebieResponseConverter>();

            container.Register<IFreebiesRewardBoxAnimationView, FreebiesRewardBoxAnimationView>().ExternallyOwned();
            container.Register<IFreebiesRewardBoxParticlesView, FreebiesRewardBoxParticlesView>().ExternallyOwned();
            container.Register<IFreebiesVipIconView, FreebiesVipIconView>().ExternallyOwned();
            container.Register<IFreebiesVipIconOverlayView, FreebiesVipIconOverlayView>().ExternallyOwned();
            container.Register<IFreebiesVipIconParticlesView, FreebiesVipIconParticlesView>().ExternallyOwned();
            container.Register<IFreebiesCollectRewardAnimationPopup, FreebiesCollectRewardAnimationPopup>().ExternallyOwned();
            
            container.Register<IShowFreebiesCollectRewardAnimationPopupCommand, ShowFreebiesCollectRewardAnimationPopupCommand>();
            container.Register<IFreebiesCollectRewardPopupBuilder, FreebiesCollectRewardPopupBuilder>();
        }
    }
}
