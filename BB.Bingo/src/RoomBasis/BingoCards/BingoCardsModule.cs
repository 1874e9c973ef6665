/*
 * Registers the bingo cards' controllers, services and views with the container builder when Load
 * runs. The device info given to the constructor decides whether the phone or the desktop card
 * layout controller is wired. Services that features replace are registered in pairs: a priority
 * resolver for the interface, and the module's own implementation at Default priority, both under
 * the same set name. The info provider, the dauber view providers and the scroll status service
 * are kept once per matching "Bingo" lifetime scope. None of the other registrations sets a
 * lifetime here.
 */
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Bingo;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Factories;
using BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;
using BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier;
using BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;
using BB.Bingo.RoomBasis.BingoCards.Card.XpApplier;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.BingoCards.Common.Communication;
using BB.Bingo.RoomBasis.BingoCards.Common.Services;
using BB.Bingo.RoomBasis.BingoCards.RoundLayout;
using BB.Bingo.RoomBasis.BingoCards.RoundSummary;
using BB.Device;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomBasis.BingoCards
{
    /// <summary>
    /// Wires the bingo cards: the module controller, the card, cell and bingo controllers, the
    /// cards and cells factories, daub and mod appliers with their strategies, the card views and
    /// the phone or desktop card layout.
    /// </summary>
    internal class BingoCardsModule : ICompositionModule
    {
        /// <summary>
        /// Read only in Load, so the layout branch is fixed each time Load runs.
        /// </summary>
        private readonly IDeviceInfo _deviceInfo;

        public BingoCardsModule(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public void Load(ContainerBuilder builder)
        {
            // The factory pairs the cards' module controller with IBingoCardsInfoProvider. The
            // same provider instance registered below also serves as the module collector.
            builder.Register<IModuleControllerFactory,
                ModuleControllerFactory<BingoCardsModuleController, IBingoCardsInfoProvider>>();
            builder.RegisterController<BingoCardsModuleController>();
            // One provider per "Bingo" scope serves the cards and collects their game options.
            builder.Register<BingoCardsInfoProvider>().As<IBingoCardsInfoProvider>().As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");

            // The cards factory builds each card from its view and model.
            builder.Register<IBingoCard, BingoCard>();
            // The card, cell and bingo controllers are plain controller registrations, with no
            // named parameters.
            builder.RegisterController<CardController>();
            builder.RegisterController<CardCellController>();
            builder.RegisterController<CardBingoController>();

            // The card services the features replace (CommunalSymbol, Bingo90, ...) resolve to the
            // top priority item of their set, which the module controller registers at Default.
            builder.RegisterWithResolveByPriority<IBingoCardViewsFactory, BingoCardViewFactoryPriority>("BingoCardViewFactory");
            // The set name string has to match the resolver's on the line above, or this Default
            // item is not part of that set.
            builder.RegisterByPriority<IBingoCardViewsFactory, BingoCardViewsFactory, BingoCardViewFactoryPriority>("BingoCardViewFactory",
                BingoCardViewFactoryPriority.Default);
            builder.RegisterWithResolveByPriority<IBingoCardsFactory, BingoCardsFactoryPriority>("BingoCardsFactory");
            // Same pairing as the views factory, under the "BingoCardsFactory" set name.
            builder.RegisterByPriority<IBingoCardsFactory, BingoCardsFactory, BingoCardsFactoryPriority>("BingoCardsFactory",
                BingoCardsFactoryPriority.Default);
            builder.Register<IBingoCardsDataConverter, BingoCardsDataConverter>();
            builder.Register<IBingoCardsCommunicationService, BingoCardsCommunicationService>();
            // The cell factory gets the layout view registered under the name "BingoRoomLayout",
            // not an arbitrary IBingoRoomLayoutView.
            builder.Register<ICardCellFactory, CardCellFactory>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.Register<ICardAnimationViewFactory, CardAnimationViewFactory>();
            builder.Register<IBingoCardsPathResolver, BingoCardsPathResolver>();
            // The set name "BingoCardsSummaryPriority" is shared with the Default registration
            // below, even though it differs from the priority type's name.
            builder.RegisterWithResolveByPriority<IBingoCardsStateFactoryRegistrationCommand, BingoCardsSummaryRegistrationPriority>(
                "BingoCardsSummaryPriority");
            builder.RegisterByPriority<IBingoCardsStateFactoryRegistrationCommand, BingoCardsStateFactoryRegistrationCommand,
                BingoCardsSummaryRegistrationPriority>("BingoCardsSummaryPriority", BingoCardsSummaryRegistrationPriority.Default);
            // The cards' summary states (this one's and Bingo90's) fly their rewards through it.
            builder.Register<IBingoCardsAnimator, BingoCardsAnimator>();

            // A daub on a cell is decided by every strategy in turn, handed over as one array.
            builder.Register<IDaubStrategy, NormalDaubStrategy>();
            // This is a second registration of IDaubStrategy, added beside the normal one.
            builder.Register<IDaubStrategy, FreeSpaceDaubStrategy>();

            builder.Register<IDaubApplier, DaubApplier>();
            // All five applier strategies are added under the same interface, so a new strategy is
            // wired by registering one more here.
            builder.Register<IDaubApplierStrategy, DefaultDaubApplierStrategy>();
            builder.Register<IDaubApplierStrategy, FreeCellDaubApplierStrategy>();
            builder.Register<IDaubApplierStrategy, ModDaubApplierStrategy>();
            builder.Register<IDaubApplierStrategy, ModWithItemWithoutTextDaubApplierStrategy>();
            builder.Register<IDaubApplierStrategy, WildDaubApplierStrategy>();
            builder.Register<IDauberViewFactory, DauberViewFactory>();
            builder.Register<ICellDauberViewFactory, CellDauberViewFactory>();
            builder.Register<IModDauberPathFinder, ModDauberPathFinder>();
            // One loaded dauber view per key for the whole "Bingo" scope.
            builder.Register<ICellDauberViewProvider, CellDauberViewProvider>().InstancePerMatchingLifetimeScope("Bingo");
            // The free cell and arbitrary dauber providers share the same per-"Bingo" scope
            // lifetime.
            builder.Register<IFreeCellDauberViewProvider, FreeCellDauberViewProvider>().InstancePerMatchingLifetimeScope("Bingo");
            builder.Register<IArbitraryDauberViewProvider, ArbitraryDauberViewProvider>().InstancePerMatchingLifetimeScope("Bingo");

            // The card layout reports its scrolling here and the cards' mod animations read it, so
            // one instance serves the whole "Bingo" scope.
            builder.Register<IScrollStatusService, ScrollStatusService>().InstancePerMatchingLifetimeScope("Bingo");

            builder.Register<IModApplier, ModApplier>();
            // Only one mod apply strategy is registered directly. The factory that produces
            // strategies is the replaceable part, by priority below.
            builder.Register<IModApplyStrategy, DefaultModApplyStrategy>();
            builder.RegisterWithResolveByPriority<IModApplyStrategyFactory, ModApplyStrategyFactoryPriority>("ModApplyStrategyFactory");
            builder.RegisterByPriority<IModApplyStrategyFactory, DefaultModApplyStrategyFactory, ModApplyStrategyFactoryPriority>(
                "ModApplyStrategyFactory", ModApplyStrategyFactoryPriority.Default);
            builder.Register<ICellModAnimationsFactory, CellModAnimationsFactory>();
            // The show, collect and revoke animator factories each have a single plain default
            // registration, not a priority set.
            builder.Register<ICellShowModAnimatorFactory, DefaultCellShowModAnimatorFactory>();
            builder.Register<ICellCollectModAnimationFactory, DefaultCellCollectModAnimationFactory>();
            builder.Register<ICellRevokeModAnimatorFactory, DefaultCellRevokeModAnimatorFactory>();
            // The XP applier has one plain registration with no scope.
            builder.Register<IXpApplier, XpApplier>();

            builder.RegisterContentView<ICardView, CardView>();
            builder.RegisterContentView<IBadBingoView, BadBingoView>();
            builder.RegisterContentView<IGoodBingoView, GoodBingoView>();
            builder.RegisterContentView<ILateBingoView, LateBingoView>();
            builder.RegisterContentView<IBadBingoCountdownView, BadBingoCountdownView>();
            builder.RegisterContentView<IXpView, XpView>();
            builder.RegisterContentView<ICollectionItemAchievedView, CollectionItemAchievedView>();
            builder.RegisterContentView<ICollectionItemPreviewWidgetView, CollectionItemPreviewWidgetView>();

            // The resolver is registered once, outside the branch. Each branch adds exactly one
            // Default layout factory, so the set never lacks a Default item.
            builder.RegisterWithResolveByPriority<IBingoCardLayoutControllerFactory, BingoCardLayoutPriority>("BingoCardLayoutPriority");
            // A mobile layout picks the phone controller, and any other layout picks the desktop
            // one. Both controllers receive the named room layout view.
            if (_deviceInfo.IsMobileLayout())
            {
                builder.RegisterController<CardLayoutControllerMobile>()
                    .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                // The layout factory is generic over the controller type, so the branches differ
                // only in its type argument.
                builder.RegisterByPriority<IBingoCardLayoutControllerFactory, BingoCardLayoutControllerFactory<CardLayoutControllerMobile>,
                    BingoCardLayoutPriority>("BingoCardLayoutPriority", BingoCardLayoutPriority.Default);
            }
            else
            {
                builder.RegisterController<CardLayoutController>()
                    .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                // Same Default priority as the mobile branch. Only one of the two is ever
                // registered in a single Load.
                builder.RegisterByPriority<IBingoCardLayoutControllerFactory, BingoCardLayoutControllerFactory<CardLayoutController>,
                    BingoCardLayoutPriority>("BingoCardLayoutPriority", BingoCardLayoutPriority.Default);
            }
        }
    }
}
