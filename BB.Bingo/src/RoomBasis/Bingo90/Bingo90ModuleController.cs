using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Bingo90.Card;
using BB.Commands;
using BB.Utils;

namespace BB.Bingo.RoomBasis.Bingo90
{
    /// <summary>
    /// Runs while a room is a 90-ball room (its modules carry bingo_90): puts the Bingo90 items in
    /// the priority sets of the card, preview card, rack and summary services whose 90-ball versions
    /// Bingo90Module registers, so those resolve to them; a regular room keeps the defaults. Each
    /// round's cards get their 90-ball controllers from the purchase to the round summary.
    /// </summary>
    internal class Bingo90ModuleController : ModuleControllerBase
    {
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly BingoEventAggregator _bingoEventAggregator;

        private Bingo90RoundCardsController _roundCardsController;

        private ObservablePriorityItem<BingoCardViewFactoryPriority> _cardViewFactoryPriorityItem;
        private ObservablePriorityItem<BingoCardsSummaryRegistrationPriority> _cardsSummaryRegistrationPriorityItem;
        private ObservablePriorityItem<BingoCardLayoutPriority> _cardsLayoutPriorityItem;
        private ObservablePriorityItem<PurchaseBundleViewPoolPriority> _purchaseBundlePoolPriorityItem;
        private ObservablePriorityItem<TutorialRackFactoryPriority> _tutorialRackPriorityItem;
        private ObservablePriorityItem<PreviewCardControllerFactoryPriority> _previewCardFactoryPriorityItem;

        public Bingo90ModuleController(
            IBingoRoomPriorityService bingoRoomPriorityService,
            ICreateControllerCommand createControllerCommand,
            BingoEventAggregator bingoEventAggregator)
        {
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _createControllerCommand = createControllerCommand;
            _bingoEventAggregator = bingoEventAggregator;
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// The set ids are the ones the cards and pre-game rack modules register and resolve.
        /// </summary>
        protected override void OnInitialize()
        {
            _cardViewFactoryPriorityItem = _bingoRoomPriorityService.RegisterItemFor<BingoCardViewFactoryPriority>(
                "BingoCardViewFactory", BingoCardViewFactoryPriority.Bingo90, true);
            _cardsSummaryRegistrationPriorityItem = _bingoRoomPriorityService.RegisterItemFor<BingoCardsSummaryRegistrationPriority>(
                "BingoCardsSummaryPriority", BingoCardsSummaryRegistrationPriority.Bingo90, true);
            _cardsLayoutPriorityItem = _bingoRoomPriorityService.RegisterItemFor<BingoCardLayoutPriority>(
                "BingoCardLayoutPriority", BingoCardLayoutPriority.Bingo90, true);
            _purchaseBundlePoolPriorityItem = _bingoRoomPriorityService.RegisterItemFor<PurchaseBundleViewPoolPriority>(
                "PurchaseBundleViewPool", PurchaseBundleViewPoolPriority.Bingo90, true);
            _tutorialRackPriorityItem = _bingoRoomPriorityService.RegisterItemFor<TutorialRackFactoryPriority>(
                nameof(TutorialRackFactoryPriority), TutorialRackFactoryPriority.Bingo90, true);
            _previewCardFactoryPriorityItem = _bingoRoomPriorityService.RegisterItemFor<PreviewCardControllerFactoryPriority>(
                "PreviewCardControllerFactory", PreviewCardControllerFactoryPriority.Bingo90, true);
        }

        protected override void OnStart()
        {
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem(_cardViewFactoryPriorityItem);
            _bingoRoomPriorityService.UnregisterItem(_cardsSummaryRegistrationPriorityItem);
            _bingoRoomPriorityService.UnregisterItem(_cardsLayoutPriorityItem);
            _bingoRoomPriorityService.UnregisterItem(_purchaseBundlePoolPriorityItem);
            _bingoRoomPriorityService.UnregisterItem(_tutorialRackPriorityItem);
            _bingoRoomPriorityService.UnregisterItem(_previewCardFactoryPriorityItem);
        }

        /// <summary>
        /// As the room modules create their round cards controllers: a new one for each purchase, so each
        /// round queues its own freeze and round-completion steps.
        /// </summary>
        private void OnCardsBuying(int _)
        {
            _roundCardsController = _createControllerCommand.CreateAndAddController<Bingo90RoundCardsController>(this);
        }

        private void OnRoundSummaryStarted()
        {
            this.RemoveIfNotNull(_roundCardsController, true);
            _roundCardsController = null;
        }
    }
}
