/*
 * Fills and shows the new-segment tab of the purchase rack. When the controller is initialized, it
 * copies daub XP, the current city level's card cost, the round credit and coin ranges and the
 * user's level into the shared purchase view. On start it only switches the view to this tab. The
 * values are read once in OnInitialize and are not refreshed while the tab is open.
 */
using System.Globalization;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Base.Views;
using BB.Controllers;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseCards.Tabs
{
	internal class NewSegmentRackController : ControllerBase
	{
		private readonly IPreGameRackInfoProvider _preGameRackInfoProvider;
		private readonly IPurchaseCardsView _purchaseCardsView;
		private readonly IBingoSession _bingoSession;

		public NewSegmentRackController(IPreGameRackInfoProvider preGameRackInfoProvider, IPurchaseCardsView purchaseCardsView, IBingoSession bingoSession)
		{
			_preGameRackInfoProvider = preGameRackInfoProvider;
			_purchaseCardsView = purchaseCardsView;
			_bingoSession = bingoSession;
		}

		protected override void OnInitialize()
		{
			FillInformationTab();
		}

		protected override void OnStart()
		{
			_purchaseCardsView.ShowNewSegmentInfoTab();
		}

		protected override void OnStop()
		{
		}

		protected override void OnDispose()
		{
		}

		private void FillInformationTab()
		{
			// The card cost comes from the session's city level, while the level shown at the end
			// comes from the user inventory.
			var level = _bingoSession.CityLevel;
			_purchaseCardsView.SetXpText(_preGameRackInfoProvider.DaubXp.ToString());
			_purchaseCardsView.SetNewCardCost(level.CardCost.ToString(CultureInfo.InvariantCulture));

			var rackMaxCredits = _preGameRackInfoProvider.GetRoundMaxCredits();
			var rackMinCredits = _preGameRackInfoProvider.GetRoundMinCredits();

			// Ranges are written as "min - max"; for example, a minimum of 10 and a maximum of 50
			// gives "10 - 50".
			_purchaseCardsView.SetCreditsText($"{rackMinCredits} - {rackMaxCredits}");

			var rackMaxCoins = _preGameRackInfoProvider.GetRoundMaxCoins();
			var rackMinCoins = _preGameRackInfoProvider.GetRoundMinCoins();

			_purchaseCardsView.SetCoinsText($"{rackMinCoins} - {rackMaxCoins}");
			_purchaseCardsView.SetLevelText(_bingoSession.Game.UserInventory.LevelInfo.Level.ToString(CultureInfo.InvariantCulture));
		}
	}
}
