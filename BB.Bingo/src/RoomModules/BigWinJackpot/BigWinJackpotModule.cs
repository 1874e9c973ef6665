/*
 * Registers the big win jackpot feature with the container in two stages. Load registers at once
 * the data converter, the info provider (also registered as a module collector) and the indicator
 * info provider. It also registers a bootstrapper keyed to the info provider, which receives
 * LoadAtBootstrap as its composition module. Everything else, meaning controllers, views, services
 * and animators, is registered only when that bootstrapper runs the deferred method.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.BigWinJackpot;
using BB.Bingo.RoomModules.BigWinJackpot.Analytics;
using BB.Bingo.RoomModules.BigWinJackpot.Badge;
using BB.Bingo.RoomModules.BigWinJackpot.Badge.Views;
using BB.Bingo.RoomModules.BigWinJackpot.Common;
using BB.Bingo.RoomModules.BigWinJackpot.Common.Communication.Services;
using BB.Bingo.RoomModules.BigWinJackpot.Indicator;
using BB.Bingo.RoomModules.BigWinJackpot.Indicator.Views;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.BigWinJackpot
{
    /// <summary>
    /// Registers the BigWinJackpot feature in two stages: its info provider and data converter now, its
    /// controllers, services and views only when the module bootstraps.
    /// </summary>
    internal class BigWinJackpotModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // LoadAtBootstrap is wrapped in a ModuleSource and passed as the ICompositionModule
            // parameter, so the bootstrapper, not this Load, decides when the rest of the feature
            // is registered.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IBigWinJackpotInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));
            builder.Register<IBigWinJackpotDataConverter, BigWinJackpotDataConverter>();
            // One info provider per lifetime scope tagged Bingo, shared by everything resolved
            // inside that scope.
            builder.Register<IBigWinJackpotInfoProvider, BigWinJackpotInfoProvider>().As<IModuleCollector>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IBigWinJackpotIndicatorInfoProvider, BigWinJackpotIndicatorInfoProvider>().InstancePerMatchingLifetimeScope("Bingo");
        }

        private static void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<BigWinJackpotModuleController, IBigWinJackpotInfoProvider>>();
            builder.RegisterController<BigWinJackpotModuleController>();
            builder.Register<BigWinJackpotPathResolver>().As<IBigWinJackpotPathResolver>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IBigWinJackpotViewsFactory, BigWinJackpotViewsFactory>();
            builder.Register<IBigWinJackpotCommunicationService, BigWinJackpotCommunicationService>().InstancePerMatchingLifetimeScope("Bingo");
            // The badge controller gets the layout view registered under the name BingoRoomLayout,
            // not just any IBingoRoomLayoutView.
            builder.RegisterController<BigWinJackpotBadgeController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            // The views are ExternallyOwned, so the container does not dispose them; disposal is
            // left to the code that removes them, as the badge controller does in its stop.
            builder.Register<IBigWinJackpotUnderCardsBadgeOverlayView, BigWinJackpotUnderCardsBadgeOverlayView>().ExternallyOwned();
            builder.Register<IBigWinJackpotOverCardsBadgeOverlayView, BigWinJackpotOverCardsBadgeOverlayView>().ExternallyOwned();
            builder.Register<IBigWinJackpotIndicatorAnimator, BigWinJackpotIndicatorAnimator>();
            builder.Register<IBigWinJackpotAnalytics, BigWinJackpotAnalytics>();
            builder.RegisterController<BigWinJackpotIndicatorController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<IBigWinJackpotIndicatorView, BigWinJackpotIndicatorView>().ExternallyOwned();
            builder.Register<IBigWinJackpotInfoTooltip, BigWinJackpotInfoTooltip>();
            builder.Register<IBigWinJackpotNotificationView, BigWinJackpotNotificationView>().ExternallyOwned();
        }
    }
}
