/*
 * Registers the daily bonus feature's API, facade, controllers, views, analytics and commands in
 * the container. Services holding per-user state are scoped to the Authenticated lifetime scope,
 * so each such scope gets one instance. The countdown is keyed and given to the widget controller
 * by name, and several views are registered as externally owned.
 */
using BB.Commands;
using BB.Features.Communication;
using BB.Features.Composition.Infra;
using BB.Features.DailyBonus.Analytics;
using BB.Features.DailyBonus.Commands;
using BB.Features.DailyBonus.Communication;
using BB.Features.DailyBonus.Controllers;
using BB.Features.DailyBonus.Views;
using BB.Features.DailyWheel;
using BB.Features.DailyWheel.Communication.Dto;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.Utils;
using Ioc;
using Monosyne;

namespace BB.Features.DailyBonus.Composition
{
    public class DailyBonusModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IDailyBonusApi, DailyBonusApi>();
            // The key keeps this countdown apart from other ICountdown registrations; only
            // consumers that ask for the key, like the widget controller below, receive it.
            container.RegisterDelegate<ICountdown>(resolver => new Countdown(resolver.ResolveKeyed<IFramePulse>("FramePulse"), 1000f, 0f)).Keyed("DailyBonusModule").InstancePerMatchingLifetimeScope("Authenticated");
            container.Register<DailyBonusUpdateProcessor>().AsImplementedInterfaces<IResolveRegistrationInfo>().InstancePerMatchingLifetimeScope("Authenticated");
            // The named parameter binds the widget's ICountdown to the keyed countdown above; the
            // widget is externally owned, so the container leaves its disposal to whoever resolves
            // it.
            container.Register<DailyBonusWidgetController>().WithResolveNamedParameter<IResolveRegistrationInfo>(typeof(ICountdown), "DailyBonusModule")
                .ExternallyOwned();
            container.Register<IDailyBonusFacade, DailyBonusFacade>().InstancePerMatchingLifetimeScope("Authenticated");
            // A single registration is exposed under three interfaces, so within an Authenticated
            // scope the wheel info provider and both request collectors resolve to the same
            // instance and share its state.
            container.Register<DailyBonusWheelInfoProvider>().As<IDailyBonusWheelInfoProvider>().As<IRequestCollector<DailyBonusWheelGroup>>().As<IRequestCollector<DailyWheelCollectBannerRewardsDto>>().InstancePerMatchingLifetimeScope("Authenticated");
            container.Register<IDailyBonusPathProvider, DailyBonusPathProvider>();
            container.Register<IDailyBonusTutorialStateResolver, DailyBonusTutorialStateResolver>();
            container.RegisterController<DailyBonusPopupController>();
            container.RegisterController<DailyBonusCollectTabController>();
            container.RegisterContentView<IDailyBonusView, DailyBonusView>();
            container.Register<IDailyWheelViewFactory, DailyWheelViewFactory>();
            container.Register<IFlyRewardView, FlyRewardView>().ExternallyOwned();
            container.Register<IDailyBonusPopupView, DailyBonusPopupView>().ExternallyOwned();
            container.Register<IDailyBonusCollectView, DailyBonusCollectView>().ExternallyOwned();
            container.Register<IDailyBonusAnalytics, DailyBonusAnalytics>();
            container.Register<IDailyBonusStatisticsViewComponent, DailyBonusStatisticsViewComponent>();
            container.Register<DailyBonusStatisticsTemplateView>().ExternallyOwned();
            container.Register<DailyBonusStatisticsLimitedTimeTemplateView>().ExternallyOwned();
            container.Register<IDailyBonusCollectViewConfigurator, DailyBonusCollectViewConfigurator>();
            container.Register<IDailyBonusNavigationHandler, DailyBonusNavigationHandler>();
            // Registrations that set no lifetime, such as both commands, use the container's
            // default lifetime.
            container.Register<IOpenProposeToBuyWheelCommand, OpenProposeToBuyWheelCommand>();
            container.Register<IOpenDailyBonusCommand, OpenDailyBonusCommand>();
        }
    }
}
