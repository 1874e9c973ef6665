/*
 * Registers the Facelift services in the container: facelift settings, islands, slots arena and
 * featured deck. Registrations marked InstancePerMatchingLifetimeScope(Authenticated) share one
 * instance inside the authenticated scope, and the others use the container's default lifetime.
 * Views marked ExternallyOwned are never disposed by the container, so the code that creates them
 * must dispose them. When one registration is exposed under several interfaces, every interface
 * resolves to that same instance within its scope, so state written through one role is visible
 * through the others.
 */
using BB.Features.City.LoadAssets;
using BB.Features.Communication;
using BB.Features.Communication.GameSettings.Services;
using BB.Features.Communication.GamesStats.Api;
using BB.Features.Composition.Infra;
using BB.Features.Facelift.Common;
using BB.Features.Facelift.Infrastructure;
using BB.Features.Facelift.SlotsArena;
using BB.Features.Facelift.SlotsArena.Common;
using BB.Features.Facelift.SlotsArena.Common.Models;
using BB.Features.Facelift.SlotsArena.Communication;
using BB.Features.Facelift.SlotsArena.Communication.Services;
using BB.Features.Facelift.SlotsArena.Views;
using BB.Features.Facelift.UserInterface.Featured.Common;
using BB.Features.Facelift.UserInterface.Featured.Deck;
using BB.Features.Facelift.UserInterface.Featured.Deck.Views;
using BB.Features.Facelift.World.Islands;
using BB.Features.Facelift.World.Islands.Animations;
using BB.Features.Facelift.World.Islands.Common;
using BB.Features.Facelift.World.Islands.Milestones;
using BB.Features.Facelift.World.Player;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.Rewards;
using BB.Features.User.Inventory;
using Ioc;
using Scope = BB.Features.Composition.Infra.LifetimeScopeNames;

namespace BB.Features.Facelift.Composition
{
    internal class FaceliftModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The instance that collects FaceliftDto data is the same one that answers
            // IFaceliftSettings queries, so readers see exactly what was collected in the current
            // authenticated scope.
            builder.Register<FaceliftSettingsProcessor>()
                .As<IFaceliftSettings>()
                .As<IRequestCollector<Dto.FaceliftDto>>()
                .InstancePerMatchingLifetimeScope(Scope.Authenticated);

            // The repository doubles as a user settings initializer, and both roles share one
            // scoped instance.
            builder.Register<IIslandRepository, IslandRepository>()
                .As<IUserSettingsInitializer>()
                .InstancePerMatchingLifetimeScope(Scope.Authenticated);

            builder.Register<IslandAssetPathProvider>().As<IIslandAssetPathProvider>();
            builder.Register<IslandAssetBundleResolver>().As<IIslandAssetBundleResolver>();
            builder.Register<IslandAssetBundleDownloader>().As<IIslandAssetBundleDownloader>();

            builder.Register<IslandFacade>().As<IIslandFacade>();
            builder.Register<IslandMilestoneFacade>().As<IIslandMilestoneFacade>();
            builder.Register<PlayerProgressionFacade>().As<IPlayerProgressionFacade>();

            // One scoped instance serves both as the animation events holder and as a reward
            // pre-dispatch processor, so anything it stores while processing rewards is visible
            // through the holder.
            builder.Register<IslandsAnimationEventsHolder>()
                .As<IIslandsAnimationEventsHolder>()
                .As<IRewardPreDispatchProcessor>()
                .InstancePerMatchingLifetimeScope(Scope.Authenticated);

            builder.Register<IslandViewModelFactory>()
                .As<IIslandViewModelFactory>();

            builder.Register<IslandViewModelProvider>()
                .As<IIslandViewModelProvider>()
                .InstancePerMatchingLifetimeScope(Scope.Authenticated);

            // The arena controller is registered through the controller helper rather than as a
            // plain type mapping.
            builder.RegisterController<SlotsArenaController>();
            builder.Register<OpenSlotsArenaCommand>().As<IOpenSlotsArenaCommand>();
            builder.Register<OpenCityCommand>().As<IOpenCityCommand>();
            
            builder.Register<SlotsArenaViewFactory>().As<ISlotsArenaViewFactory>();
            builder.Register<SlotsArenaPathResolver>().As<ISlotsArenaPathResolver>();
            builder.Register<SlotsArenaFacade>().As<ISlotsArenaFacade>();

            // The container never disposes these view instances; whoever resolves them owns their
            // disposal.
            builder.Register<SlotsArenaView>().As<ISlotsArenaView>().ExternallyOwned();
            builder.Register<SlotsArenaPostcardTemplateView>().As<ISlotsArenaPostcardTemplateView>().ExternallyOwned();
            builder.Register<SlotsArenaScrollPageComponent>().As<ISlotsArenaScrollPageComponent>().ExternallyOwned();
            builder.Register<SlotsArenaCommunicationService>().As<ISlotsArenaCommunicationService>();
            // The games stats API is registered here so the arena communication service can
            // request players counts.
            builder.Register<GamesStatsApi>().As<IGamesStatsApi>();
            builder.Register<SlotsArenaDataConverter>().As<ISlotsArenaDataConverter>();
            builder.Register<SlotsArenaAnimator>().As<ISlotsArenaAnimator>();
            
            builder.Register<FeaturedDeckPathProvider>().As<IFeaturedDeckPathProvider>();
            builder.Register<FeaturedDeckViewFactory>().As<IFeaturedDeckViewFactory>();
            builder.Register<FeaturedDeckPopup>().As<IFeaturedDeckPopup>().ExternallyOwned();
            builder.Register<FeaturedDeckCardViewConfigurator>().As<IFeaturedDeckCardViewConfigurator>();
            // The configuration provider is scoped to the authenticated session, so it is shared
            // by everyone who resolves it within that scope.
            builder.Register<FeaturedConfigurationProvider>()
                .As<IFeaturedConfigurationProvider>()
                .InstancePerMatchingLifetimeScope(Scope.Authenticated);
            
            builder.Register<FaceliftOpenNotificationsSettingsNavigationHandler>().As<IFaceliftOpenNotificationsSettingsNavigationHandler>();
        }
    }
}
