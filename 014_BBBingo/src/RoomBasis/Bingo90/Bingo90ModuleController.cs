using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;

namespace BB.Bingo.RoomBasis.Bingo90
{
    /// <summary>
    /// Runs while a room is a 90-ball room (its modules carry bingo_90): puts the Bingo90 items in
    /// the priority sets of the card, preview card, rack and summary services whose 90-ball versions
    /// Bingo90Module registers, so those resolve to them; a regular room keeps the defaults.
    /// </summary>
    internal class Bingo90ModuleController : ModuleControllerBase
    {
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;

        private ObservablePriorityItem<BingoCardViewFactoryPriority> _cardViewFactoryPriorityItem;
        private ObservablePriorityItem<BingoCardsSummaryRegistrationPriority> _cardsSummaryRegistrationPriorityItem;
        private ObservablePriorityItem<BingoCardLayoutPriority> _cardsLayoutPriorityItem;
        private ObservablePriorityItem<PurchaseBundleViewPoolPriority> _purchaseBundlePoolPriorityItem;
        private ObservablePriorityItem<TutorialRackFactoryPriority> _tutorialRackPriorityItem;
        private ObservablePriorityItem<PreviewCardControllerFactoryPriority> _previewCardFactoryPriorityItem;

        public Bingo90ModuleController(IBingoRoomPriorityService bingoRoomPriorityService)
        {
            _bingoRoomPriorityService = bingoRoomPriorityService;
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
        }

        protected override void OnStop()
        {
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
    }
}
