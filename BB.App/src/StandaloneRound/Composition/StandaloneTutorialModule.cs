/*
 * Registers the standalone tutorial's controllers, views, settings, path resolver, context
 * factory, event aggregator, assets preloader and analytics with the IoC container.
 */
using BB.App.Analytics;
using BB.App.StandaloneRound.Infrastructure;
using BB.App.StandaloneRound.View;
using BB.Features.Composition;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.App.StandaloneRound.Composition
{
    internal class StandaloneTutorialModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            // Contoller
            builder.RegisterController<StandaloneTutorialController>();
            builder.RegisterController<StandaloneTutorialBackgroundController>();
            builder.RegisterController<StandaloneTutorialSidePanelController>();
            builder.RegisterController<StandaloneTutorialMenuPanelController>();
            builder.RegisterController<StandaloneTutorialLinkModePopupController>();
            // The lobby and city views go through RegisterContentView. The menu panel and its
            // button view are plain registrations marked externally owned, so the container does
            // not dispose them.
            builder.RegisterContentView<IStandaloneLobbyView, StandaloneLobbyView>();
            builder.RegisterContentView<IStandaloneCityView, StandaloneCityView>();
            builder.Register<IStandaloneMenuPanelView, StandaloneMenuPanelView>().ExternallyOwned();
            builder.Register<IStandaloneOpenMenuPanelButtonView, StandaloneOpenMenuPanelButtonView>().ExternallyOwned();

            builder.Register<IStandaloneRootPathResolver, StandaloneRootPathResolver>();
            builder.Register<IStandaloneTutorialContextFactory, StandaloneTutorialContextFactory>();
            // The settings and the event aggregator are shared within the lifetime scope tagged
            // Authenticated. Everything resolved in that scope sees the same instances, so events
            // raised by one controller reach the others.
            builder.Register<IStandaloneTutorialSettings, StandaloneTutorialSettings>().InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<StandaloneTutorialEventAggregator>().InstancePerMatchingLifetimeScope("Authenticated");
            builder.RegisterController<StandaloneTutorialFirstPhaseController>();
            builder.RegisterController<StandaloneTutorialSecondPhaseController>();
            // The FTUE assets preloader is bound to a stub implementation.
            builder.Register<IStandaloneFtueAssetsPreloader, StandaloneFtueAssetsPreloaderStub>();
            builder.Register<IMenuItemClickAnalytics, MenuItemClickAnalytics>();
        }
    }
}
