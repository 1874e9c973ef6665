/*
 * Registers the 90-ball services when the module loads. Room services shared with other bingo
 * kinds are registered by priority with their Bingo90 item, while 90-ball-only types get plain
 * registrations. The info provider and the flow builder are shared per "Bingo" lifetime scope. The
 * cell factory, the preview cards controller and the layout controllers take the layout view named
 * "BingoRoomLayout". The device info picks the mobile or the desktop layout controller.
 */
using BB.Bingo.Common.Extentions;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Bingo90.Bff;
using BB.Bingo.RoomBasis.Bingo90.Card;
using BB.Bingo.RoomBasis.Bingo90.Card.Views;
using BB.Bingo.RoomBasis.Bingo90.Common;
using BB.Bingo.RoomBasis.Bingo90.Common.FlowBuilder;
using BB.Bingo.RoomBasis.Bingo90.PreviewCards;
using BB.Bingo.RoomBasis.Bingo90.PreviewCards.Views;
using BB.Bingo.RoomBasis.Bingo90.RoundSummary.BingoPlacesState;
using BB.Bingo.RoomBasis.Bingo90.RoundSummary.CardsState;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomBasis.BingoCards.RoundLayout;
using BB.Bingo.RoomBasis.BingoCards.RoundSummary;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Tutorial;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Device;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Bingo.RoomBasis.Bingo90
{
    /// <summary>
    /// Wires 90-ball bingo: info provider, converter, path resolver, views factory and flow
    /// builder, the 90-ball cards, cells and their controllers, the preview cards, the round
    /// summary states, and the phone or desktop card layout.
    /// </summary>
    internal class Bingo90Module : ICompositionModule
    {
        /// <summary>
        /// Read only in Load, to choose the card layout controller.
        /// </summary>
        private readonly IDeviceInfo _deviceInfo;

        public Bingo90Module(IDeviceInfo deviceInfo)
        {
            _deviceInfo = deviceInfo;
        }

        public void Load(ContainerBuilder builder)
        {
            // One provider per "Bingo" scope serves both as the 90-ball info source and as a
            // module collector.
            builder.Register<Bingo90InfoProvider>()
                .As<IBingo90InfoProvider>()
                .As<IModuleCollector>()
                .InstancePerMatchingLifetimeScope("Bingo");

            // Module controllers come from the generic factory closed over Bingo90ModuleController
            // and IBingo90InfoProvider.
            builder.Register<IModuleControllerFactory, ModuleControllerFactory<Bingo90ModuleController, IBingo90InfoProvider>>();
            builder.RegisterController<Bingo90ModuleController>();

            // Plain registrations with no scope rule, unlike the scoped info provider and flow
            // builder.
            builder.Register<IBingo90DataConverter, Bingo90DataConverter>();
            builder.Register<IBingo90PathResolver, Bingo90PathResolver>();
            builder.Register<IBingo90ViewsFactory, Bingo90ViewsFactory>();
            // One freeze-flow builder per "Bingo" scope: the round cards, round status and you-can-win board
            // controllers add their steps to the same flow.
            builder.Register<IBingo90FlowBuilder, Bingo90FlowBuilder>()
                .InstancePerMatchingLifetimeScope("Bingo");
            // The 90-ball versions of the cards', preview cards', rack's and summary's services are taken by priority
            // (their sets' Bingo90 items), so a regular room keeps its own.
            builder.RegisterByPriority<IPurchaseBundleViewPool, Bingo90PurchaseBundleViewPool, PurchaseBundleViewPoolPriority>(
                "PurchaseBundleViewPool", PurchaseBundleViewPoolPriority.Bingo90);
            // This key is nameof(TutorialRackFactoryPriority), so it follows a rename of the enum.
            // The other priority keys are string literals and do not.
            builder.RegisterByPriority<ITutorialRackViewFactory, Bingo90TutorialRackViewFactory, TutorialRackFactoryPriority>(
                nameof(TutorialRackFactoryPriority), TutorialRackFactoryPriority.Bingo90);

            builder.Register<IBingo90CardsFactory, Bingo90CardsFactory>();
            builder.Register<IBingo90Card, Bingo90Card>();
            // The named parameter makes the cell factory receive the IBingoRoomLayoutView
            // registered as "BingoRoomLayout".
            builder.Register<IBingo90CardCellFactory, Bingo90CardCellFactory>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            builder.RegisterByPriority<IBingoCardViewsFactory, Bingo90CardViewFactory, BingoCardViewFactoryPriority>(
                "BingoCardViewFactory", BingoCardViewFactoryPriority.Bingo90);
            // The command that registers the 90-ball cards state factory is chosen for the cards
            // summary by its Bingo90 priority.
            builder.RegisterByPriority<IBingoCardsStateFactoryRegistrationCommand, Bingo90CardsStateFactoryRegistrationCommand,
                BingoCardsSummaryRegistrationPriority>("BingoCardsSummaryPriority", BingoCardsSummaryRegistrationPriority.Bingo90);

            // Controllers for a single 90-ball card and for the round's set of cards. Of the
            // controllers here, only the preview cards controller also needs the named room
            // layout.
            builder.RegisterController<Bingo90CardController>();
            builder.RegisterController<Bingo90RoundCardsController>();
            builder.RegisterController<Bingo90PreviewCardsController>()
                .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
            // The factory is closed over Bingo90PreviewCardsController, so it hands out the
            // controller registered just above.
            builder.RegisterByPriority<IPreviewCardControllerFactory, PreviewCardControllerFactory<Bingo90PreviewCardsController>,
                PreviewCardControllerFactoryPriority>("PreviewCardControllerFactory", PreviewCardControllerFactoryPriority.Bingo90);

            // Both round summary state-set factories share one service type, one for the places
            // state and one for the cards state.
            builder.Register<IRoundSummaryStatesSetFactory, Bingo90PlacesStateFactory>();
            builder.Register<IRoundSummaryStatesSetFactory, Bingo90CardsStateFactory>();

            // Content views for the card, its spacing, its bingo animations, the preview cards and
            // switcher, and the two summary states, each registered against its own interface.
            builder.RegisterContentView<IBingo90CardView, Bingo90CardView>();
            builder.RegisterContentView<IBingo90CardSpacingView, Bingo90CardSpacingView>();
            builder.RegisterContentView<IBingo90BadBingoAnimationView, Bingo90BadBingoAnimationView>();
            builder.RegisterContentView<IBingo90LateBingoAnimationView, Bingo90LateBingoAnimationView>();
            builder.RegisterContentView<IBingo90FullHouseBingoAnimationView, Bingo90FullHouseBingoAnimationView>();
            builder.RegisterContentView<IBingo90MultipleBingoAnimationView, Bingo90MultipleBingoAnimationView>();
            builder.RegisterContentView<IBingo90PreviewCardView, Bingo90PreviewCardView>();
            builder.RegisterContentView<IBingo90PreviewCardsSwitcherView, Bingo90PreviewCardsSwitcherView>();
            builder.RegisterContentView<IBingo90PlacesStateView, Bingo90PlacesStateView>();
            builder.RegisterContentView<IBingo90CardsStateView, Bingo90CardsStateView>();

            // The layout is chosen once when the module loads; switching layout needs a reload.
            if (_deviceInfo.IsMobileLayout())
            {
                // Both branches use the same "BingoCardLayoutPriority" key and Bingo90 item and
                // differ only in the controller type, so exactly one layout controller is
                // registered.
                builder.RegisterController<Bingo90CardLayoutControllerMobile>()
                    .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                builder.RegisterByPriority<IBingoCardLayoutControllerFactory, BingoCardLayoutControllerFactory<Bingo90CardLayoutControllerMobile>,
                    BingoCardLayoutPriority>("BingoCardLayoutPriority", BingoCardLayoutPriority.Bingo90);
            }
            else
            {
                builder.RegisterController<Bingo90CardLayoutController>()
                    .WithResolveNamedParameter(typeof(IBingoRoomLayoutView), "BingoRoomLayout");
                builder.RegisterByPriority<IBingoCardLayoutControllerFactory, BingoCardLayoutControllerFactory<Bingo90CardLayoutController>,
                    BingoCardLayoutPriority>("BingoCardLayoutPriority", BingoCardLayoutPriority.Bingo90);
            }
        }
    }
}
