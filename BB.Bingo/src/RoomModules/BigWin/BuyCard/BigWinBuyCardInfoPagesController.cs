/*
 * Hands each loaded purchase-bundles info page to the big-win info page presenters so they can set
 * up their views on it. The handler is subscribed on start and removed on stop.
 */
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages;
using BB.Bingo.RoomModules.BigWin.BuyCard.InfoPages;
using BB.Controllers;

namespace BB.Bingo.RoomModules.BigWin.BuyCard
{
    internal class BigWinBuyCardInfoPagesController : ControllerBase
    {
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBigWinInfoPagePresenter[] _infoPagePresenters;

        public BigWinBuyCardInfoPagesController(
            BingoEventAggregator bingoEventAggregator,
            IBigWinInfoPagePresenter[] infoPagePresenters)
        {
            _bingoEventAggregator = bingoEventAggregator;
            _infoPagePresenters = infoPagePresenters;
        }

        public override bool HasFastInitialization { get => true; }

        protected override void OnInitialize() { }

        protected override void OnStart()
        {
            // Subscribed on start rather than on initialize, so pages load only reach the
            // presenters while the controller runs.
            _bingoEventAggregator.Room.PurchaseBundlesInfoPageLoaded.Subscribe(OnInfoPageLoaded);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.PurchaseBundlesInfoPageLoaded.Unsubscribe(OnInfoPageLoaded);
        }

        protected override void OnDispose() { }

        private async void OnInfoPageLoaded(IPurchaseBundlesInfoPage purchaseBundlesInfoPage)
        {
            foreach (var infoPagePresenter in _infoPagePresenters)
            {
                // Presenters run one at a time in array order, each awaited before the next
                // starts; if the controller dies between them, the rest are skipped.
                await infoPagePresenter.SetupViewAsync(purchaseBundlesInfoPage, StopToken);
                if (IsControllerDead) return;
            }
        }
    }
}
