/*
 * Registers the feature's services, controllers and views with the IoC container. Registrations
 * with no lifetime call use the container's default. SingleInstance ones are shared by the whole
 * container, and InstancePerMatchingLifetimeScope("Authenticated") ones are shared inside each
 * scope tagged Authenticated and end with that scope.
 */
using BB.Features.Analytics.GameInstrumentation;
using BB.Features.Composition.Infra;
using BB.Features.City;
using BB.Features.Communication;
using BB.Features.Events;
using BB.Features.FeaturedDocks.Analytics;
using BB.Features.FeaturedDocks.Converters;
using BB.Features.FeaturedDocks.Factories;
using BB.Features.FeaturedDocks.Infrastructure;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using BB.Features.FeaturedDocks.Views.Events;
using BB.Features.ScratchCards.Views;
using Ioc;

namespace BB.Features.FeaturedDocks.Composition
{
    internal class FeaturedDocksModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.Register<IFeaturedDocksSettings, FeaturedDocksSettings>().SingleInstance();
            // The same implementation is registered under two interfaces as two separate
            // registrations, so resolving each interface goes through its own registration.
            container.Register<IFeaturedDocksUpdatesResponseProcessor, FeaturedDocksUpdatesResponseProcessor>();
            container.Register<IFeaturedDocksCollector, FeaturedDocksUpdatesResponseProcessor>();
            container.Register<IFeaturedDockModelBuilder, FeaturedDocksModelBuilder>();
            container.Register<IFeaturedDocksItemModelFactory, FeaturedDocksItemModelFactory>();
            // The cache is registered as the inner service to be wrapped. Consumers of
            // IFeaturedDocksDtoCache get the decorator registered on the next line, which wraps
            // one cache instance per Authenticated scope.
            container.RegisterForDecorating<IFeaturedDocksDtoCache, FeaturedDocksDtoCache>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            container.RegisterDecorator<IFeaturedDocksDtoCache, FeaturedDocksDtoCacheDecorator>();
            container.Register<IFeaturedDockValidator, FeaturedDockValidator>();
            
            container
                .Register<IFeaturedDocksConfigurationProvider, FeaturedDocksConfigurationProvider>()
                .InstancePerMatchingLifetimeScope("Authenticated");
             
            // Besides being scoped to Authenticated, this repository is tied to the Game thread
            // environment through WithThreadEnvironment.
            container
                .Register<IFeaturedDocksBadgeDataRepository, FeaturedDocksBadgeDataRepository>()
                .InstancePerMatchingLifetimeScope("Authenticated")
                .WithThreadEnvironment<IResolveRegistrationInfo>(Environment.Threads.Game);

            container.Register<IFeaturedDocksAnalytics, FeaturedDocksAnalytics>();

            // Controllers go through RegisterController, not plain Register; the icon manager,
            // factory and initializer around them are ordinary registrations.
            container.RegisterController<FeaturedDocksController>();
            container.Register<IFeaturedDockControllersInitializer, FeaturedDockControllersInitializer>();
            container.RegisterController<CollapsedFeaturedDockController>();
            container.RegisterController<ExpandedFeaturedDockController>();
            container.RegisterController<FeaturedDockIconButtonController>();
            container.RegisterController<LockableFeaturedDockIconButtonController>();
            container.Register<IFeaturedDockIconsManager, FeaturedDockIconsManager>();
            container.Register<IFeaturedDockIconControllerFactory, FeaturedDockIconControllerFactory>();
            container.Register<IFeaturedDockIconContextProvidersHolder, FeaturedDockIconContextProvidersHolder>()
                .InstancePerMatchingLifetimeScope("Authenticated");
            
            // Views that come from content are registered with RegisterContentView, while plain
            // views here use Register with ExternallyOwned.
            container.RegisterContentView<IEventHorizontalTemplateView, EventHorizontalTemplateView>();
            container.RegisterContentView<IEventVerticalTemplateView, EventVerticalTemplateView>();
            container.Register<ICardView, CardView>().ExternallyOwned();
            container.RegisterContentView<IBannerView, DockBannerView>();
            
            container.Register<IAlbumDockView, AlbumDockView>().ExternallyOwned();
            
            container.Register<IMetaChallengeDockView, MetaChallengeDockView>().ExternallyOwned();
            container.Register<IPlayerTournamentDockView, PlayerTournamentDockView>().ExternallyOwned();
            // There are seven icon wrappers, each keyed by its ItemType (City, Album,
            // MetaChallenge, PlayerTournament, ScratchCards, Blast, Dice), so a new item type that
            // needs a wrapper also needs a new keyed line here.
            container.Register<IDockIconWrapper, CityDockIconWrapper>().Keyed(ItemType.City).ExternallyOwned();
            container.Register<IDockIconWrapper, AlbumDockIconWrapper>().Keyed(ItemType.Album).ExternallyOwned();
            container.Register<IDockIconWrapper, MetaChallengeDockIconWrapper>().Keyed(ItemType.MetaChallenge).ExternallyOwned();
            container.Register<IDockIconWrapper, PlayerTournamentDockIconWrapper>().Keyed(ItemType.PlayerTournament).ExternallyOwned();
            container.Register<IDockIconWrapper, ScratchCardsDockIconWrapper>().Keyed(ItemType.ScratchCards).ExternallyOwned();
            container.Register<IDockIconWrapper, BlastDockIconWrapper>().Keyed(ItemType.Blast).ExternallyOwned();
            container.Register<IDockIconWrapper, DiceDockIconWrapper>().Keyed(ItemType.Dice).ExternallyOwned();
            container.Register<IDockIconWrapperFactory, DockIconWrapperFactory>();
            container.Register<ILockableDockWrapperView, LockableDockWrapperView>().ExternallyOwned();

            container.RegisterContentView<IFeaturedDocksCollapsedPopup, FeaturedDocksCollapsedPopup>();
            container.Register<IFeaturedDockIconComponent, FeaturedDockIconComponent>();
            
            container.RegisterContentView<IFeaturedDocksPopup, FeaturedDocksPopup>();
            container.Register<IFeatureDocksPopupViewFactory, FeatureDocksPopupViewFactory>();

            container.RegisterContentView<IPageIndicatorView, PageIndicatorView>();
            container.RegisterContentView<ITabButtonView, TabButtonView>();
            container.Register<IPageView, PageView>().ExternallyOwned();

            // Registered as a concrete type with SingleInstance, so everything that resolves it
            // shares one aggregator.
            container.Register<FeaturedDockEventAggregator>().SingleInstance();

            container.Register<IFeaturedDocksConverter, FeaturedDocksConverter>();
            container.Register<IFeaturedDocksPathResolver, FeaturedDocksPathResolver>();

            container.Register<IFeaturedDocksViewFactory, FeaturedDocksViewFactory>();

            container.Register<ICustomTabButtonView, CustomTabButtonView>().ExternallyOwned();
            container.Register<ICustomTabBackgroundView, CustomTabBackgroundView>().ExternallyOwned();
        }
    }
}
