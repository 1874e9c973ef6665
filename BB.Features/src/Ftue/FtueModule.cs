/*
 * Registers the FTUE feature's services, controllers and views in the IoC container. The
 * registrations cover loading-tip screens, part loading, analytics, the FTUE info model and
 * settings, the powerup store widget tutorial and the boost widget tooltips. Lifetimes differ by
 * registration: event aggregators are single instances, and models, settings and the boost tooltip
 * manager are shared within the "Authenticated" lifetime scope. Views marked ExternallyOwned are
 * left for their holder to dispose.
 */
using BB.Features.Composition.Infra;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Ftue.Analytics;
using BB.Features.Ftue.BoostTooltip;
using BB.Features.Ftue.BoostTooltip.Views;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Ftue.Models;
using BB.Features.Ftue.PartLoading;
using BB.Features.Ftue.PowerupStore;
using BB.Features.Ftue.Tips;
using BB.Features.Rewards;
using BB.Features.TopPanel.Widgets.Decorations;
using Ioc;

namespace BB.Features.Ftue
{
    internal class FtueModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IFtueLoader, FtueLoader>();
            builder.Register<IFtueResourcesPathResolver, FtueResourcesPathResolver>();
            builder.RegisterController<FtueTipsController>();
            // ExternallyOwned keeps the container from disposing this view; FtueTipsController
            // disposes a freshly loaded one itself if it dies while loading.
            builder.Register<IFtueTipsView, FtueTipsView>().ExternallyOwned();
            // Runs the part-loading controller on the Game thread environment rather than the
            // default.
            builder.RegisterController<FtuePartLoadingController>()
                .WithThreadEnvironment(Environment.Threads.Game);
            builder.RegisterContentView<IFtuePartLoadingView, FtuePartLoadingView>();
            // SingleInstance makes every resolver share one aggregator, so publishers and
            // subscribers meet on the same object.
            builder.Register<FtuePartLoadingEventAggregator>().SingleInstance();
            builder.Register<IFtueAnalytics, FtueAnalytics>();
            // One model per "Authenticated" scope, shared by everything resolved inside that
            // scope.
            builder.Register<FtueInfoModel>().InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<IRequestCollector<FtueDto>, FtueRequestCollector>();
            builder.Register<IRewardProcessor, FtueRewardProcessor>();
            builder.Register<IFtueDataConverter, FtueDataConverter>();
            builder.Register<IFtueInfoCollector, FtueInfoCollector>();
            builder.Register<IFtueDataConverter, FtueDataConverter>();
            builder.Register<IFtueInfoFacade, FtueInfoFacade>();

            builder.Register<IFtueSettings, FtueSettings>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            
            // Plugs FTUE decoration into the powerup widget through the widget's factory
            // interface.
            builder.Register<IPowerupWidgetDecorationControllerFactory, FtuePowerupWidgetControllerFactory>();
            builder.RegisterController<FtuePowerupWidgetController>();
            builder.Register<IFtuePowerupWidgetComponent, FtuePowerupWidgetComponent>();
            builder.Register<IFtuePowerupTriggerResolver, FtuePowerupTriggerResolver>();
            builder.RegisterController<FtuePowerupsTabTutorialPopupController>();
            builder.Register<IFtuePowerupsTabTutorialPopup, FtuePowerupsTabTutorialPopup>().ExternallyOwned();
            builder.Register<IFtueCollectCoinsAnimator, FtueCollectCoinsAnimator>();
            builder.Register<IFtuePowerupsTabTutorialViewsFactory, FtuePowerupsTabTutorialViewsFactory>();
            builder.Register<IFtuePowerupsCoinView, FtuePowerupsCoinView>().ExternallyOwned();
            builder.Register<IFtuePowerupsStarsView, FtuePowerupsStarsView>().ExternallyOwned();

            // Scoped to "Authenticated" so tooltip state lives as long as that scope.
            builder.Register<IFtueBoostTooltipManager, FtueBoostTooltipManager>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<IBoostsWidgetDecorationControllerFactory, FtueBoostWidgetDecorationTooltipControllerFactory>();
            builder.RegisterController<FtueBoostWidgetTooltipController>();
            builder.Register<IFtueExpiredDaubAlertTooltip, FtueExpiredDaubAlertTooltip>().ExternallyOwned();
            builder.Register<FtueEventAggregator>().SingleInstance();
        }
    }
}
