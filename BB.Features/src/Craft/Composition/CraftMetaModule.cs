/*
 * Registers the craft mini-game's services, controllers and views for the scope named here, and
 * then loads the shared progress pass module into the same builder. CraftModule registers this
 * module keyed by the craft save-up game type, which ties this set of registrations to that game.
 * Many views are registered with ExternallyOwned, while communication, analytics, animation and
 * progress services use plain registrations.
 */
using Ioc;
using BB.Features.Composition.Infra;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Infrastructure;

namespace BB.Features.Craft.Composition
{
    public class CraftMetaModule : IScopedCompositionModule
    {
        public string ScopeName => "CraftGame.Scope";

        public void Load(ContainerBuilder builder)
        {
            // The save-up controller factory and controller make up the craft game's entry point
            // into the save-up game framework.
            builder.Register<ISaveUpControllerFactory, CraftSaveUpControllerFactory>();
            builder.RegisterController<CraftSaveUpController>();

            builder.Register<Common.Communication.ICraftApi, Common.Communication.CraftApi>();
            builder.Register<Common.Communication.ICraftCommunicationService, Common.Communication.CraftCommunicationService>();
            builder.Register<Common.Communication.ICraftConverter, Common.Communication.CraftConverter>();

            builder.Register<Common.Resources.ICraftViewFactory, Common.Resources.CraftViewFactory>();

            // The three popup views for rules, round complete and level complete are each
            // registered with ExternallyOwned.
            builder.Register<MiniGame.Popups.Views.ICraftRulesPopupView, MiniGame.Popups.Views.CraftRulesPopupView>()
                .ExternallyOwned();
            builder.Register<MiniGame.Popups.Views.ICraftRoundCompletePopupView, MiniGame.Popups.Views.CraftRoundCompletePopupView>()
                .ExternallyOwned();
            builder.Register<MiniGame.Popups.Views.ICraftLevelCompletePopupView, MiniGame.Popups.Views.CraftLevelCompletePopupView>()
                .ExternallyOwned();

            builder.RegisterController<MiniGame.CraftMiniGameController>();
            builder.Register<MiniGame.Common.ICraftProgressDeterminer, MiniGame.Common.CraftProgressDeterminer>();
            builder.Register<MiniGame.Animations.ICraftMiniGameAnimator, MiniGame.Animations.CraftMiniGameAnimator>();
            builder.Register<MiniGame.Animations.ICraftMiniGameAnimationViewFactory, MiniGame.Animations.CraftMiniGameAnimationViewFactory>();

            builder.Register<MiniGame.Views.ICraftMiniGamePopupView, MiniGame.Views.CraftMiniGamePopupView>()
                .ExternallyOwned();
            builder.Register<MiniGame.Views.ICraftRoundProgressView, MiniGame.Views.CraftRoundProgressView>();
            builder.Register<MiniGame.Views.ICraftTierProgressiveView, MiniGame.Views.CraftTierProgressiveView>()
                .ExternallyOwned();
            builder.Register<MiniGame.Views.ICraftTierView, MiniGame.Views.CraftTierView>()
                .ExternallyOwned();
            builder.Register<MiniGame.Views.ICraftFlyRewardsView, MiniGame.Views.CraftFlyRewardsView>()
                .ExternallyOwned();
            builder.Register<MiniGame.Views.ICraftFlyMarketCurrencyView, MiniGame.Views.CraftFlyMarketCurrencyView>()
                .ExternallyOwned();

            builder.Register<Common.Analytics.ICraftAnalytics, Common.Analytics.CraftAnalytics>();

            // The craft progress pass popup view is registered against the shared
            // IProgressPassPopupView interface, so shared code that asks for that interface gets
            // the craft view.
            builder.Register<Shared.Components.ProgressPassComponent.Application.Views.IProgressPassPopupView,
                    MiniGame.RewardsMap.Views.CraftProgressPassPopupView>()
                .ExternallyOwned();
            builder.Register<MiniGame.RewardsMap.Views.ICraftProgressPassMilestoneView, MiniGame.RewardsMap.Views.CraftProgressPassMilestoneView>();

            // One class, CraftViewFactory, is registered as ICraftViewFactory and as both
            // progress-pass factory interfaces.
            builder.Register<Shared.Components.ProgressPassComponent.Application.Factories.IProgressPassPopupViewFactory, Common.Resources.CraftViewFactory>();
            builder.Register<Shared.Components.ProgressPassComponent.Application.Factories.IProgressPassMilestoneViewFactory, Common.Resources.CraftViewFactory>();
            // The shared component gets its theme from CraftThemeProvider, which reads the
            // CraftDataContext registered by CraftModule.
            builder.Register<Shared.Components.ProgressPassComponent.Application.Services.IThemeProvider, Common.CraftThemeProvider>();

            // The shared progress pass module loads into this same builder, so its registrations
            // sit in the same scope as the craft ones and can resolve the craft implementations
            // registered above.
            new Shared.Components.ProgressPassComponent.Infrastructure.ProgressPassModule().Load(builder);
        }
    }
}
