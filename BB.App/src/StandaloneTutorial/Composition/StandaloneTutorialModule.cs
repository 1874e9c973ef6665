/*
 * Registers the standalone tutorial flow with the container: path resolution, the tutorial, panel,
 * popup, lobby and phase controllers, the lobby and reward views, and helpers for context
 * creation, reward animation, asset preloading and menu-panel analytics. Most views are registered
 * as externally owned, and one event aggregator is shared per authenticated scope.
 */
using BB.App.Analytics;
using BB.App.StandaloneRound.Infrastructure;
using BB.App.StandaloneTutorial.Infrastructure;
using BB.App.StandaloneTutorial.Lobby;
using BB.App.StandaloneTutorial.Lobby.Infrastructure;
using BB.App.StandaloneTutorial.Lobby.Views;
using BB.App.StandaloneTutorial.View;
using BB.Features.Composition.Infra;
using BB.Features.FtueRound.Infrastructure;
using Ioc;

namespace BB.App.StandaloneTutorial.Composition
{
    internal class StandaloneTutorialModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // A single resolver type answers both the round path interface and the lobby path
            // interface.
            builder.Register<StandaloneTutorialPathResolver>().As<IFtueRoundPathResolver>().As<IStandaloneLobbyPathResolver>();
            
            builder.RegisterController<StandaloneTutorialController>();
            builder.RegisterController<StandaloneTutorialBackgroundController>();
            builder.RegisterController<StandaloneTutorialSidePanelController>();
            builder.RegisterController<StandaloneTutorialMenuPanelController>();
            builder.RegisterController<StandaloneTutorialLinkModePopupController>();
            builder.RegisterController<StandaloneLobbyController>();
            
            // The city view is registered as a content view. The other views are plain
            // registrations marked ExternallyOwned, so disposing them falls to the code that
            // resolves them.
            builder.RegisterContentView<IStandaloneCityView, StandaloneCityView>();
            builder.Register<IStandaloneLobbyView, StandaloneLobbyView>().ExternallyOwned();
            builder.Register<IStandaloneMapIntroRewardView, StandaloneMapIntroRewardView>().ExternallyOwned();
            builder.Register<IStandaloneMenuPanelView, StandaloneMenuPanelView>().ExternallyOwned();
            builder.Register<IStandaloneOpenMenuPanelButtonView, StandaloneOpenMenuPanelButtonView>().ExternallyOwned();
            builder.Register<IStandaloneRootPathResolver, StandaloneRootPathResolver>();
            builder.Register<IStandaloneTutorialContextFactory, StandaloneTutorialContextFactory>();
            builder.Register<IStandaloneRewardsFlyAnimator, StandaloneRewardsFlyAnimator>();
            // The aggregator is shared within the lifetime scope tagged "Authenticated", so
            // controllers resolved under the same authenticated scope see the same event sources.
            builder.Register<StandaloneTutorialEventAggregator>().InstancePerMatchingLifetimeScope("Authenticated");
            
            builder.RegisterController<StandaloneTutorialFirstPhaseController>();
            builder.RegisterController<StandaloneTutorialSecondPhaseController>();
            
            // Preloading uses the stub, so it reports success without loading anything.
            builder.Register<IStandaloneFtueAssetsPreloader, StandaloneFtueAssetsPreloaderStub>();
            
            builder.Register<IMenuPanelAnalytics, MenuPanelAnalytics>();
        }
    }
}
