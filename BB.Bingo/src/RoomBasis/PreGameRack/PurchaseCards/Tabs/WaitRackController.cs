/*
 * Runs the waiting phase of the purchase-cards rack using the shared purchase cards view. It
 * supplies a tips view that wraps that view, and on start it refreshes the wait-round header,
 * clears the bottom text and, when a mini game is active, shows it. The remaining waiting
 * behaviour is left to the base controller.
 */
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Base.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.Info;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.SelectCard;
using BB.Bingo.RoomBasis.PreGameRack.WaitRack;
using BB.Bingo.RoomBasis.PreGameRack.WaitRack.Views;
using BB.Bingo.RoomModules.MiniGames.Common;
using BB.Bingo.Room.Common.PriorityService;
using BB.Features.Communication;
using Random = System.Random;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs
{
    internal class WaitRackController : WaitRackControllerBase
    {
        private readonly IPurchaseCardsView _purchaseCardsView;
        private readonly IWaitRoundHeaderPresenter _waitRoundHeaderPresenter;

        public WaitRackController(
            IPurchaseCardsView purchaseCardsView,
            IBingoSession bingoSession,
            BingoEventAggregator eventAggregator,
            IWaitRoundHeaderPresenter waitRoundHeaderPresenter,
            IMiniGameFactory miniGameFactory,
            IMiniGameModuleInfoProvider miniGameModuleInfoProvider,
            Random random,
            IBingoRoomPriorityService priorityService,
            AuthenticatedSession authenticatedSession)
            : base(
                bingoSession,
                eventAggregator,
                miniGameFactory,
                miniGameModuleInfoProvider,
                random,
                priorityService,
                authenticatedSession)
        {
            _purchaseCardsView = purchaseCardsView;
            _waitRoundHeaderPresenter = waitRoundHeaderPresenter;
        }

        protected override ITipsView CreateTipsView()
        {
            // Tips are shown through a proxy over the purchase cards view rather than through a
            // separate view.
            return new TipsViewProxy(_purchaseCardsView);
        }

        protected override void OnStart()
        {
            // The header presenter is pointed at this view before its Update call, which refreshes
            // it here.
            _waitRoundHeaderPresenter.SetView(_purchaseCardsView);
            _waitRoundHeaderPresenter.Update();
            _purchaseCardsView.SetBottomText(string.Empty);

            // Only a true value shows the mini game; the show call is not awaited, so base.OnStart
            // runs right away.
            if (IsMiniGameActive == true)
            {
                _purchaseCardsView.ShowMiniGameAsync();
            }

            base.OnStart();
        }
    }
}
