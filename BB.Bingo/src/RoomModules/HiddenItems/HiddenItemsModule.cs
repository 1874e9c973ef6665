/*
 * Registers the hidden items feature with the container in two stages. Load adds only the
 * bootstrapper, the info provider and the data converter. The bootstrapper is handed
 * LoadAtBootstrap wrapped as a ModuleSource, so the controllers, views, factories and services are
 * registered only when that source is loaded. The device check inside LoadAtBootstrap decides
 * whether the mobile preview-card parts are added.
 */
using BB.Bingo.Common.Composition;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Mods.PathResolvers;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget;
using BB.Bingo.RoomModules.HiddenItems.Common;
using BB.Bingo.RoomModules.HiddenItems.Common.Communication.Services;
using BB.Bingo.RoomModules.HiddenItems.PreviewCards;
using BB.Bingo.RoomModules.HiddenItems.PreviewCards.Views;
using BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar;
using BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Card;
using BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Card.Views;
using BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Views;
using BB.Bingo.RoomModules.HiddenItems.Stats;
using BB.Device;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomModules.HiddenItems
{
    internal class HiddenItemsModule : ICompositionModule
    {
        /// <summary>
        /// Read only inside LoadAtBootstrap, so the layout check runs when the deferred
        /// registrations are loaded, not when this module is constructed.
        /// </summary>
        private readonly IDeviceInfo _deviceInfo;

        public HiddenItemsModule(IDeviceInfo deviceInfo)
        {
            this._deviceInfo = deviceInfo;
        }

        public void Load(Ioc.ContainerBuilder builder)
        {
            // LoadAtBootstrap is supplied as the bootstrapper's ICompositionModule parameter
            // instead of being called here.
            builder.Register<IModuleBootstrapper, ModuleBootstrapper<IHiddenItemsInfoProvider>>()
                .WithParameter(new TypedParameter(typeof(ICompositionModule), new ModuleSource(LoadAtBootstrap)));

            // One registration serves both IHiddenItemsInfoProvider and IModuleCollector and is
            // scoped to the lifetime scope tagged "Bingo", so within that scope both services
            // resolve to the same provider.
            builder.Register<IHiddenItemsInfoProvider, HiddenItemsInfoProvider>().As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");

            builder.Register<IHiddenItemsDataConverter, HiddenItemsDataConverter>();
        }

        private void LoadAtBootstrap(Ioc.ContainerBuilder builder)
        {
            builder.RegisterController<HiddenItemsModuleController>();
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<HiddenItemsModuleController, IHiddenItemsInfoProvider>>();

            builder.Register<IHiddenItemsViewsFactory, HiddenItemsViewsFactory>();

            // Exposed under three interfaces in the "Bingo" scope, so path, sound and dauber
            // lookups share one resolver instance there.
            builder.Register<HiddenItemsPathResolver>().As<IHiddenItemsPathResolver>().As<IModSoundPathResolver>().As<IModDauberPathResolver>().InstancePerMatchingLifetimeScope("Bingo");

            builder.RegisterController<HiddenItemsRoundController>();
            builder.RegisterController<HiddenItemsCardController>();

            // The IBingoRoomLayoutView constructor argument is resolved from the registration
            // named "BingoRoomLayout" rather than from the default one.
            builder.RegisterController<HiddenItemsStatsPatternsController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");

            builder.Register<IHiddenItemsCardView, HiddenItemsCardView>().ExternallyOwned();
            builder.Register<IHiddenItemsRoundFlyItemView, HiddenItemsRoundFlyItemView>().ExternallyOwned();
            builder.Register<IHiddenItemsCardTileAnimationView, HiddenItemsCardTileAnimationView>().ExternallyOwned();

            // Registered into the "BingoCardViewFactory" set with the HiddenItems priority value
            // instead of as a plain IBingoCardViewsFactory.
            builder.RegisterByPriority<IBingoCardViewsFactory, HiddenItemsCardViewFactory, BingoCardViewFactoryPriority>("BingoCardViewFactory", BingoCardViewFactoryPriority.HiddenItems);
            builder.Register<IHiddenItemsCommunicationService, HiddenItemsCommunicationService>().InstancePerMatchingLifetimeScope("Bingo");

            builder.Register<IDaubStrategy, HiddenItemsDaubStrategy>();

            builder.Register<IHiddenItemsAnimator, HiddenItemsAnimator>();

            // The preview card controller factory, controller and view are registered only for
            // mobile layouts. On other layouts this module adds none of the three.
            if (_deviceInfo.IsMobileLayout())
            {
                builder.RegisterByPriority<IPreviewCardControllerFactory, PreviewCardControllerFactory<HiddenItemsPreviewCardsController>, PreviewCardControllerFactoryPriority>(
                    "PreviewCardControllerFactory", PreviewCardControllerFactoryPriority.HiddenItems);
                builder.RegisterController<HiddenItemsPreviewCardsController>().WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                builder.Register<IHiddenItemsPreviewCardView, HiddenItemsPreviewCardView>().ExternallyOwned();
            }
        }
    }
}
