/*
 * Registers the dynamic pattern feature with the container in two stages. Load runs first and adds
 * only a module bootstrapper, a data converter and the info provider. The info provider is also
 * exposed as a module collector and kept as one instance per "Bingo" lifetime scope. The
 * bootstrapper receives LoadAtBootstrap wrapped in a ModuleSource, so the controllers, views, path
 * finder, card and daub parts are registered only when that bootstrapper runs it. Preview card
 * parts are added only when the device uses a mobile layout.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Common.PathFinders;
using BB.Bingo.Common.PathFinders.LeeAlgorithm;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget;
using BB.Bingo.RoomModules.DynamicPattern.Card;
using BB.Bingo.RoomModules.DynamicPattern.Card.PathFinder;
using BB.Bingo.RoomModules.DynamicPattern.Card.Views;
using BB.Bingo.RoomModules.DynamicPattern.Common;
using BB.Bingo.RoomModules.DynamicPattern.Common.Communication;
using BB.Bingo.RoomModules.DynamicPattern.Common.Models;
using BB.Bingo.RoomModules.DynamicPattern.PreviewCards;
using BB.Bingo.RoomModules.DynamicPattern.PreviewCards.Views;
using BB.Bingo.RoomModules.DynamicPattern.Stats;
using BB.Device;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.DynamicPattern
{
    internal class DynamicPatternModule : ICompositionModule
    {
        /// <summary>
        /// Device info is read inside LoadAtBootstrap, not in Load, so the mobile layout check is
        /// made when the bootstrap stage runs.
        /// </summary>
        private readonly IDeviceInfo _deviceInfo;

        public DynamicPatternModule(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public void Load(ContainerBuilder builder)
        {
            // The bootstrapper gets this module's deferred registrations as its ICompositionModule
            // parameter; nothing else in this class calls the private LoadAtBootstrap.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IDynamicPatternInfoProvider>>()
                .WithParameter(
                    new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            builder.Register<IDynamicPatternDataConverter, DynamicPatternDataConverter>();

            // One provider per "Bingo" scope, reachable as both IDynamicPatternInfoProvider and
            // IModuleCollector, so lookups through either interface inside that scope share one
            // instance.
            builder.Register<IDynamicPatternInfoProvider, DynamicPatternInfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");
        }

        private void LoadAtBootstrap(ContainerBuilder builder)
        {
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<DynamicPatternModuleController, IDynamicPatternInfoProvider>>();

            builder.RegisterController<DynamicPatternModuleController>();

            builder.Register<IDynamicPatternViewsFactory, DynamicPatternViewsFactory>();

            // One resolver per "Bingo" scope serves three roles: dauber paths and sound paths for
            // the mod, and the bundle container that the module controller passes to its assets
            // loader.
            builder.Register<DynamicPatternPathResolver>()
                .As<IDynamicPatternPathResolver>()
                .As<IModDauberPathResolver>()
                .As<IModSoundPathResolver>()
                .InstancePerMatchingLifetimeScope("Bingo");

            // Card path finding uses the Lee wave algorithm over DynamicPatternPathSquareModel
            // cells, with a movement map builder for the same cell type.
            builder.Register<IPathFinderAlgorithm<DynamicPatternPathSquareModel>, LeeAlgorithm<DynamicPatternPathSquareModel>>();
            builder.Register<IPathFinderMovementMapBuilder<DynamicPatternPathSquareModel>, PathFinderMovementMapBuilder<DynamicPatternPathSquareModel>>();

            // Kept per "Bingo" scope, so every consumer in that scope talks to the same
            // communication service instance.
            builder.Register<IDynamicPatternCommunicationService, DynamicPatternCommunicationService>()
                .InstancePerMatchingLifetimeScope("Bingo");

            // Registered under the key "BingoCardViewFactory" at DynamicPattern priority; the
            // module controller registers a priority item with the same key and value in
            // OnInitialize.
            builder.RegisterByPriority<IBingoCardViewsFactory, DynamicPatternCardViewFactory, BingoCardViewFactoryPriority>("BingoCardViewFactory", BingoCardViewFactoryPriority.DynamicPattern);

            // ExternallyOwned means the container does not dispose these views, so whatever
            // resolves one must dispose it.
            builder.Register<IDynamicPatternCardView, DynamicPatternCardView>()
                .ExternallyOwned();

            builder.Register<IDaubStrategy, DynamicPatternDaubStrategy>();

            // The character plays its steps with the dynamic pattern mod's sounds (DynamicPatternPathResolver gives their scenes).
            builder.Register<IDynamicPatternCharacter, DynamicPatternCharacter>()
                .WithParameter(new CustomParameter(typeof(IBingoSoundPlayer),
                    c => c.Resolve<IFeatureModsSoundPlayerProvider>().Provide(BingoModifiers.DynamicPattern)));

            builder.RegisterController<DynamicPatternCardController>();
            builder.RegisterController<DynamicPatternRoundCardsController>();

            builder.Register<IDynamicPatternCharacterView, DynamicPatternCharacterView>()
                .ExternallyOwned();

            builder.Register<IDynamicPatternCardProgressBarView, DynamicPatternCardProgressBarView>()
                .ExternallyOwned();

            builder.Register<IDynamicPatternCardProgressBarFlyItemView, DynamicPatternCardProgressBarFlyItemView>()
                .ExternallyOwned();

            builder.Register<IDynamicPatternPathFinder, DynamicPatternPathFinder>();

            builder.Register<IDynamicPatternMapModelFactory, DynamicPatternMapModelFactory>();

            // The stats controller receives the layout view registered under the name
            // "BingoRoomLayout" instead of an unnamed IBingoRoomLayoutView.
            builder.RegisterController<DynamicPatternStatsPatternsController>()
                .WithResolveNamedParameter(typeof(Room.Common.Layout.IBingoRoomLayoutView), "BingoRoomLayout");

            // On non-mobile layouts none of the four registrations below exist, so no dynamic
            // pattern preview card controller factory is offered at DynamicPattern priority.
            if (_deviceInfo.IsMobileLayout())
            {
                builder.RegisterByPriority<IPreviewCardControllerFactory
                        , PreviewCardControllerFactory<DynamicPatternPreviewCardsController>
                        , PreviewCardControllerFactoryPriority>("PreviewCardControllerFactory"
                                , PreviewCardControllerFactoryPriority.DynamicPattern);

                builder.RegisterController<DynamicPatternPreviewCardsController>()
                    .WithResolveNamedParameter(typeof(Room.Common.Layout.IBingoRoomLayoutView), "BingoRoomLayout");

                builder.Register<IDynamicPatternPreviewCardView, DynamicPatternPreviewCardView>()
                    .ExternallyOwned();

                builder.Register<IDynamicPatternPreviewCardTileComponent, DynamicPatternPreviewCardTileComponent>();
            }
        }
    }
}
