/*
 * Registers the gradual-unlock feature with the container. This covers its data (analytics,
 * request collector, converter, repository), the popups and the commands that show them,
 * per-feature openers, item lockers, featured-dock cache updaters, factory decorators, click
 * handlers, tooltips and controllers. Many interfaces get several implementations here, and the
 * Chef and special-events click handlers come in locked and coming-soon pairs. The repository and
 * featured-docks storage are the only registrations bound to the "Authenticated" lifetime scope,
 * so the state they hold is shared by everything resolved within one such scope.
 */
using BB.Features.Chef.External.FeaturedDocks;
using BB.Features.City.FeaturedDock;
using BB.Features.Communication;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Infrastructure;
using BB.Features.GradualUnlock.Analytics;
using BB.Features.GradualUnlock.Chef;
using BB.Features.GradualUnlock.ComingSoon;
using BB.Features.GradualUnlock.ComingSoon.Views;
using BB.Features.GradualUnlock.Dto;
using BB.Features.GradualUnlock.FeaturedDocks;
using BB.Features.GradualUnlock.FeaturedDocks.Views;
using BB.Features.GradualUnlock.FeatureUnlocked;
using BB.Features.GradualUnlock.FeatureUnlocked.FeatureOpeners;
using BB.Features.GradualUnlock.FeatureUnlocked.Views;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.ItemLockers;
using BB.Features.GradualUnlock.LevelUp;
using BB.Features.GradualUnlock.LevelUp.Infrastructure;
using BB.Features.GradualUnlock.LevelUp.View;
using BB.Features.GradualUnlock.ReachLevelToUnlock;
using BB.Features.GradualUnlock.ReachLevelToUnlock.Views;
using BB.Features.GradualUnlock.SpecialEvents;
using BB.Features.LevelUp.Infrastructure;
using BB.Features.SpecialEvents.Common;
using Ioc;
using EnableAttribute = BB.Features.Composition.Infra.EnableAttribute;

namespace BB.Features.GradualUnlock.Composition {
    [Enable]
    internal class GradualUnlockModule : ICompositionModule {
        public void Load(ContainerBuilder builder) {
            builder.Register<IGradualUnlockAnalytics, GradualUnlockAnalytics>();
            builder.Register<IRequestCollector<GradualUnlockFeatureDto>, GradualUnlockCollector>();
            builder.Register<IGradualUnlockConverter, GradualUnlockConverter>();
            // One repository instance per lifetime scope tagged "Authenticated", so the click
            // handlers and popup commands resolved within that scope read the same feature
            // records.
            builder.Register<IGradualUnlockRepository, GradualUnlockRepository>().InstancePerMatchingLifetimeScope("Authenticated");
            builder.Register<IGradualUnlockFacade, GradualUnlockFacade>();
            builder.Register<IGradualUnlockAtLevelFacade, GradualUnlockAtLevelFacade>();
            builder.Register<IGradualUnlockPathResolver, GradualUnlockPathResolver>();
            builder.Register<IShowReachLevelToUnlockPopupCommand, ShowReachLevelToUnlockPopupCommand>();
            // Popup views are marked ExternallyOwned, so the container does not dispose them.
            builder.Register<IReachLevelToUnlockPopup, ReachLevelToUnlockPopup>().ExternallyOwned();
            builder.Register<IShowComingSoonPopupCommand, ShowComingSoonPopupCommand>();
            builder.Register<IComingSoonPopup, ComingSoonPopup>().ExternallyOwned();
            builder.Register<IHandleFeaturesUnlockedCommand, HandleFeaturesUnlockedCommand>();
            builder.Register<IHandleFeatureUnlockedCommand, HandleFeatureUnlockedCommand>();
            builder.Register<IShowFeatureUnlockedPopupCommand, ShowFeatureUnlockedPopupCommand>();
            builder.Register<IFeatureUnlockedPopup, FeatureUnlockedPopup>().ExternallyOwned();
            // Five feature openers share one interface: one each for special events, team, Chef,
            // seasonal rooms and bonus rooms.
            builder.Register<IGradualUnlockFeatureOpener, SpecialEventsFeatureOpener>();
            builder.Register<IGradualUnlockFeatureOpener, TeamFeatureOpener>();
            builder.Register<IGradualUnlockFeatureOpener, ChefFeatureOpener>();
            builder.Register<IGradualUnlockFeatureOpener, SeasonalRoomsFeatureOpener>();
            builder.Register<IGradualUnlockFeatureOpener, BonusRoomsFeatureOpener>();
            // The progress bar is added to the level-up popup through a decoration factory, with
            // its own controller and component.
            builder.Register<ILevelUpPopupDecorationFactory, GradualUnlockProgressBarDecorationFactory>();
            builder.RegisterController<GradualUnlockProgressBarController>();
            builder.Register<IGradualUnlockProgressBarComponent, GradualUnlockProgressBarComponent>();
            // Five item lockers are registered under one interface, covering teams, collapsed
            // featured-dock items, Chef, and special-events items and widgets.
            builder.Register<IGradualUnlockItemLocker, TeamsItemLocker>();
            builder.Register<IGradualUnlockItemLocker, CollapsedFeaturedDocksItemsLocker>();
            builder.Register<IGradualUnlockItemLocker, ChefItemLocker>();
            builder.Register<IGradualUnlockItemLocker, SpecialEventsWidgetLocker>();
            builder.Register<IGradualUnlockItemLocker, SpecialEventsItemLocker>();
            // Two cache updaters adjust the featured-docks DTO caches, one for collapsed items and
            // one for collapsed top items.
            builder.Register<IFeaturedDocksDtoCacheUpdater, GradualUnlockFeaturedDocksCollapsedItemsDtoCacheUpdater>();
            builder.Register<IFeaturedDocksDtoCacheUpdater, GradualUnlockFeaturedDocksCollapsedTopItemsDtoCacheUpdater>();
            // These decorators wrap the city and Chef featured-dock item factories rather than
            // replacing them. The special-events item builder is wrapped the same way at the end.
            builder.RegisterDecorator<ICityFeaturedDocksItemsFactory, GradualUnlockCityFeatureDockItemsFactoryDecorator>();
            builder.Register<IGradualUnlockFeaturedDocksStorage, GradualUnlockFeaturedDocksStorage>().InstancePerMatchingLifetimeScope("Authenticated");
            builder.RegisterDecorator<IChefFeaturedDocksItemsFactory, GradualUnlockChefFeaturedDocksItemsFactoryDecorator>();
            builder.Register<IGradualUnlockFeaturedDocItemLockStateResolver, GradualUnlockFeaturedDocItemLockStateResolver>();
            // Each feature has a locked handler and a coming-soon handler. For Chef, the two
            // CanHandle checks split on whether the Chef state is Locked, so at most one of the
            // pair accepts a given item.
            builder.Register<IFeaturedDockCustomClickHandler, GradualUnlockChefLockedClickHandler>();
            builder.Register<IFeaturedDockCustomClickHandler, GradualUnlockChefComingSoonClickHandler>();
            builder.Register<IFeaturedDockCustomClickHandler, GradualUnlockSpecialEventsLockedClickHandler>();
            builder.Register<IFeaturedDockCustomClickHandler, GradualUnlockSpecialEventsComingSoonClickHandler>();
            builder.Register<IExpandedFeaturedDockComponent, ExpandedFeaturedDockComponent>();
            // The tab-unlocked and tab-locked tooltips are each wired as a view, a decoration
            // factory for the expanded featured dock and a controller.
            builder.Register<ITabUnlockedTooltip, TabUnlockedTooltip>().ExternallyOwned();
            builder.Register<IExpandedFeaturedDockDecorationFactory, GradualUnlockTabUnlockedDecorationFactory>();
            builder.Register<IGradualUnlockFeaturedDocksTooltipsFactory, GradualUnlockFeaturedDocksTooltipsFactory>();
            builder.RegisterController<GradualUnlockFeaturedDocksTabUnlockedController>();
            builder.Register<ITabLockedTooltip, TabLockedTooltip>().ExternallyOwned();
            builder.Register<IExpandedFeaturedDockDecorationFactory, GradualUnlockExpandedFeaturedDockTabLockedDecorationFactory>();
            builder.RegisterController<GradualUnlockFeaturedDocksBonusTabLockedController>();
            builder.RegisterDecorator<ISpecialEventsFeaturedDocksItemBuilder, GradualUnlockSpecialEventsFeaturedDocksItemBuilderDecorator>();
        }
    }
}
