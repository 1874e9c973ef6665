/*
 * Registers the city feature's services with the IoC container builder, mapping each interface to
 * its implementation. The two repositories are limited to the "Authenticated" lifetime scope; the
 * other services are registered without a lifetime setting. City game link registrations are
 * loaded into the same builder at the end.
 */
using BB.Features.City.Converters;
using BB.Features.City.FeaturedDock;
using BB.Features.City.GameLinks.Composition;
using BB.Features.City.LoadAssets;
using BB.Features.City.LockInfo;
using BB.Features.City.Tiers;
using BB.Features.Communication;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.City.Composition
{
    public class CityModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            // A matching lifetime scope gives one repository instance per "Authenticated" scope,
            // so every consumer inside that scope shares the same city data.
            container.Register<ICitiesRepository, CitiesRepository>().InstancePerMatchingLifetimeScope("Authenticated");
            // AsImplementedInterfaces exposes the single scoped instance under every interface it
            // implements, for example ICityDataRepository as used by the featured dock factory.
            container.Register<CityDataRepository>().AsImplementedInterfaces().InstancePerMatchingLifetimeScope("Authenticated");
            container.Register<ICityFacade, CityFacade>();
            container.Register<ICityAssetsLoader, CityAssetsLoader>();
            container.Register<ICityBundleIdsProvider, CityBundleIdsProvider>();
            container.Register<ICheckUpdatesResponseProcessor, CitiesRepositoryUpdateProcessor>();
            container.Register<ICityCompleteChecker, CityCompleteChecker>();
            container.Register<ICityModelConverter, CityModelConverter>();
            container.Register<ICityMapper, CityMapper>();
            container.Register<ITiersInfo, TiersInfo>();
            container.Register<ICityAvailabilityProvider, CityAvailabilityProvider>();
            container.Register<ILoadCityCommand, LoadCityCommand>();
            container.Register<IHandleCityAccessibleCommand, HandleCityAccessibleCommand>();
            container.RegisterContentView<IFriendNotInCityPopup, FriendNotInCityPopup>();
            container.RegisterContentView<IRoomTerminatePopup, RoomTerminatePopup>();
            container.Register<ICityForceUpdateChecker, CityForceUpdateChecker>();
            container.Register<ITiersFactory, TiersFactory>();
            container.Register<IRequestCollector<Models.OverridenCityLevelRewards>, OverridenCityLevelRewardsCollector>();
            container.Register<ICityProgressHandler, CityProgressHandler>();
            container.Register<ICityLockInfoFactory, CityLockInfoFactory>();
            container.Register<ILoadCityAssetsCommand, LoadCityAssetsCommand>();
            // Registered for decorating so other modules can wrap the featured dock items factory
            // instead of replacing it.
            container.RegisterForDecorating<ICityFeaturedDocksItemsFactory, CityFeaturedDocksItemsFactory>();

            // The nested module writes into the same builder, so its registrations share the
            // scopes defined here.
            new CityGameLinksModule().Load(container);
        }
    }
}
