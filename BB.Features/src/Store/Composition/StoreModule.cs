/*
 * Fills one ContainerBuilder with the store feature's registrations. Load first has the five
 * submodules register into that same builder, then adds the store's own controllers, commands,
 * model converters, view components and services. Lifetimes fall into groups. Views and some
 * components are ExternallyOwned. Per-session state is tied to the "Authenticated" scope.
 * Analytics, API, path resolver and view factory are per scope. Everything else keeps the
 * builder's default lifetime. Nothing is resolved here; the builder only records what later
 * resolves will build.
 */
using BB.Features.Composition.Infra;
using BB.Features.Store.Commands;
using BB.Features.Store.Analytics;
using BB.Features.Store.Common;
using BB.Features.Store.Communication;
using BB.Features.Store.Extensions.Freebies.Composition;
using BB.Features.Store.InfoPopup;
using BB.Features.Store.MainPopup;
using BB.Features.Store.MainPopup.BehaviourStrategies;
using BB.Features.Store.MainPopup.BehaviourStrategies.Views;
using BB.Features.Store.MainPopup.Views;
using BB.Features.Store.MainPopup.Views.Components;
using BB.Features.Store.MainPopup.Views.TileTable;
using BB.Features.Store.Models;
using BB.Features.Store.PromoEvents.BlitzyBirthday.Composition;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Features.Store.Tabs.Basis.Views;
using BB.Features.Store.Tabs.Basis.Views.Animations;
using BB.Features.Store.Tabs.Boosts;
using BB.Features.Store.Tabs.CreditsCoins;
using BB.Features.Store.Tabs.PowerUps;
using BB.Features.Store.Tiles.FeaturedSystem;
using BB.Features.Store.Tiles.StickyTiles;
using BB.Features.Store.TilesLine;
using Ioc;

namespace BB.Features.Store.Composition
{
    /// <summary>
    /// Registers the store services. Child modules load first, so the registrations below come
    /// after theirs in the builder.
    /// </summary>
    internal class StoreModule : ICompositionModule
    {
        /// <summary>
        /// Child modules load first, so when a store type is resolved, anything a submodule
        /// contributed is already in the builder regardless of where this method registers it.
        /// </summary>
        public void Load(ContainerBuilder builder)
        {
            //Loading the submodules
            LoadChildModules(builder);

            // These two controllers go through RegisterController rather than Register, as does
            // TilesLineController further down.
            builder.RegisterController<StorePopupController>();
            builder.RegisterController<FeaturedSystemTilesController>();

            // Views are marked ExternallyOwned, so the container does not dispose them. Whoever
            // resolves a view must dispose it.
            builder.Register<IFeaturedSystemTileView, FeaturedSystemTileView>()
                .ExternallyOwned();

            // The factory, the sticky-tile command and the preloaded factory carry no lifetime
            // call, so they use the builder's default lifetime.
            builder.Register<IFeaturedSystemTileViewFactory, FeaturedSystemTileViewFactory>();

            builder.Register<ICreateStickyTileControllerCommand, CreateStickyTileControllerCommand>();

            builder.Register<IPreloadedFeaturedSystemTileViewFactory, PreloadedFeaturedSystemTileViewFactory>();
            

            // This is one shared instance per lifetime scope tagged "Authenticated". Resolving it
            // outside such a scope fails, and its state ends when that scope ends.
            builder.Register<StoreEventAggregator>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // Each store command is bound to its interface with no lifetime modifier.
            builder.Register<IOpenStoreCommand, OpenStoreCommand>();
            builder.Register<IStoreStartSessionCommand, StoreStartSessionCommand>();
            builder.Register<IStoreCheckUpdateCommand, StoreCheckUpdateCommand>();
            builder.Register<ICollectStoreBalanceCommand, CollectStoreBalanceCommand>();
            builder.Register<IStoreLogImpressionCommand, StoreLogImpressionCommand>();
            builder.Register<IStoreLogAnimationImpressionCommand, StoreLogAnimationImpressionCommand>();

            // Analytics, API, path resolver and view factory get one instance per lifetime scope,
            // of any tag.
            builder.Register<IStoreAnalytics, StoreAnalytics>()
                .InstancePerLifetimeScope();

            // Unlike analytics, the profiler is tied to the "Authenticated" scope. A resolve from
            // a scope without that tag fails, and the profiler's data lasts only as long as that
            // scope.
            builder.Register<IStoreProfiler, StoreProfiler>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            // Within one scope, every consumer of IStoreApi gets the same instance.
            builder.Register<IStoreApi, StoreApi>()
                .InstancePerLifetimeScope();

            // The five model converters keep the default lifetime.
            builder.Register<ITileModelConverter, TileModelConverter>();
            builder.Register<IStoreModelConverter, StoreModelConverter>();
            builder.Register<IStoreIndicationsModelConverter, StoreIndicationsModelConverter>();
            builder.Register<IStoreViewConfigModelConverter, StoreViewConfigModelConverter>();
            builder.Register<ITitleIndicatorModelConverter, TitleIndicatorModelConverter>();

            builder.Register<IStorePathResolver, StorePathResolver>()
                .InstancePerLifetimeScope();

            builder.Register<IStoreViewFactory, StoreViewFactory>()
                .InstancePerLifetimeScope();
            
            // Both popup commands take the default lifetime.
            builder.Register<IShowStorePreloaderCommand, ShowStorePreloaderCommand>();
            builder.Register<IShowStoreInfoPopupCommand, ShowStoreInfoPopupCommand>();
            
            // Only some components are ExternallyOwned. TabBar, PrsWidget, PrsIndicator,
            // InfoButton, PreloaderButton, Overlay and TabTitle are not, so the container keeps
            // their disposal. The ExternallyOwned ones must be disposed by whoever resolves them.
            builder.Register<IStorePopupView, StorePopupView>()
                .ExternallyOwned();
            builder.Register<ITileTableComponent, TileTableComponent>()
                .ExternallyOwned();
            builder.Register<ITabBarComponent, TabBarComponent>();
            builder.Register<IPrsComponent, PrsComponent>()
                .ExternallyOwned();
            builder.Register<IPrsWidgetComponent, PrsWidgetComponent>();
            builder.Register<IStatusBoostComponent, StatusBoostComponent>()
                .ExternallyOwned();
            builder.Register<IPrsIndicatorComponent, PrsIndicatorComponent>();
            builder.Register<IStoreTimerComponent, StoreTimerComponent>()
                .ExternallyOwned();
            builder.Register<IInfoButtonComponent, InfoButtonComponent>();
            builder.Register<IPreloaderButtonComponent, PreloaderButtonComponent>();
            builder.Register<IOverlayComponent, OverlayComponent>();
            // The type is qualified with InfoPopup, so the implementation comes from
            // BB.Features.Store.InfoPopup.
            builder.Register<IStoreInfoPopupView, InfoPopup.StoreInfoPopupView>()
                .ExternallyOwned();
            builder.Register<ITabTitleComponent, TabTitleComponent>();

            // The tab view must be disposed by its resolver, while its animator and
            // synchronization player stay under the container's default lifetime.
            builder.Register<ITabView, TabView>()
                .ExternallyOwned();
            builder.Register<ITabAnimator, TabAnimator>();
            builder.Register<ITabAnimationSynchronizationPlayer, TabAnimationSynchronizationPlayer>();

            builder.RegisterController<TilesLineController>();
            // The rollback popup command and the balance DTO converter take the default lifetime.
            builder.Register<ICreateStorePopupWithRollbackCommand, CreateStorePopupWithRollbackCommand>();
            builder.Register<IStoreBalanceDtoConverter, StoreBalanceDtoConverter>();

            // Within one Authenticated scope, the view config provider and the balance repository
            // each exist once. Whatever they hold is shared by every resolve in that session and
            // dropped when the scope ends.
            builder.Register<IStoreViewConfigProvider, StoreViewConfigProvider>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<IStoreBalanceRepository, StoreBalanceRepository>()
                .InstancePerMatchingLifetimeScope("Authenticated");

            builder.Register<IStorePopupBehaviourStrategyProvider, StorePopupBehaviourStrategyProvider>();
            // Three strategies are registered under one interface, so resolving the full set
            // returns all of them and the provider can choose among them.
            builder.Register<IStorePopupBehaviourStrategy, StandardStorePopupBehaviourStrategy>();
            // The looped and restarted overlay strategies share the standard strategy's interface,
            // so all three are collected in the set.
            builder.Register<IStorePopupBehaviourStrategy, LoopedStorePopupOverlayAnimationStrategy>();
            builder.Register<IStorePopupBehaviourStrategy, RestartedStorePopupOverlayAnimationStrategy>();
            // The restartable overlay view is ExternallyOwned like the other views, so its
            // resolver disposes it.
            builder.Register<IRestartableOverlayAnimationView, RestartableOverlayAnimationView>()
                .ExternallyOwned();

            // The presenter takes the default lifetime.
            builder.Register<IStorePopupViewPresenter, StorePopupViewPresenter>();
            // One registration serves both interfaces, so both resolve to the same instance within
            // an Authenticated scope.
            builder.Register<IStoreUpdateService, StoreUpdateService>()
                .As<IStoreUpdateRequestAggregator>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            
            // The tile timer component is disposed by its resolver.
            builder.Register<ITileTimerComponent, TileTimerComponent>()
                .ExternallyOwned();

            // The feature trigger command and the tab-shown flow executor are the last
            // registrations and keep the default lifetime.
            builder.Register<ITriggerStoreFeatureCommand, TriggerStoreFeatureCommand>();
            builder.Register<IStoreTabShownFlowExecutor, StoreTabShownFlowExecutor>();
        }

        /// <summary>
        /// Every child module writes into the builder passed to Load, so their registrations and
        /// the store's end up in one container.
        /// </summary>
        private static void LoadChildModules(ContainerBuilder builder)
        {
            // The submodules run in a fixed order: power-ups, boosts, credits/coins, freebies,
            // then the birthday promo event.
            new PowerUpsModule().Load(builder);
            new BoostsModule().Load(builder);
            new CreditsCoinsModule().Load(builder);
            // FreebiesModule comes from Extensions.Freebies.Composition, so freebie services are
            // registered here alongside the tab modules.
            new FreebiesModule().Load(builder);
            new BlitzyBirthdayModule().Load(builder);
        }
    }
}
