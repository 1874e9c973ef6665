/*
 * Drives the room information tab. On start it copies the provider's daub XP and the round's
 * credit and coin ranges into the shared purchase-cards view, then switches the view to the
 * information tab and sets a fixed header. Initialize, stop and dispose do nothing, so whatever
 * this controller wrote stays on the view after it stops.
 */
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Base.Views;
using BB.Controllers;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs.Info
{
    internal class InfoRackController : ControllerBase
    {
        private readonly IPreGameRackInfoProvider _preGameRackInfoProvider;
        private readonly IPurchaseCardsView _purchaseCardsView;

        public InfoRackController(IPreGameRackInfoProvider preGameRackInfoProvider, IPurchaseCardsView purchaseCardsView)
        {
            _preGameRackInfoProvider = preGameRackInfoProvider;
            _purchaseCardsView = purchaseCardsView;
        }

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // The fields are filled before the tab is switched, so the tab already holds its
            // values when it appears.
            FillInformationTab();
            _purchaseCardsView.ShowInformationTab();
            _purchaseCardsView.SetHeaderText("Room Information");
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }

        private void FillInformationTab()
        {
            _purchaseCardsView.SetXpText(_preGameRackInfoProvider.DaubXp.ToString());

            var maxCredits = _preGameRackInfoProvider.GetRoundMaxCredits();
            var minCredits = _preGameRackInfoProvider.GetRoundMinCredits();

            // Ranges print the minimum first; for example, min 10 and max 50 become "10 - 50".
            _purchaseCardsView.SetCreditsText($"{minCredits} - {maxCredits}");

            var maxCoins = _preGameRackInfoProvider.GetRoundMaxCoins();
            var minCoins = _preGameRackInfoProvider.GetRoundMinCoins();

            _purchaseCardsView.SetCoinsText($"{minCoins} - {maxCoins}");
        }
    }
}
