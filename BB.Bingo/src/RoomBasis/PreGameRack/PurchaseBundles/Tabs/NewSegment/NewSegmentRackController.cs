/*
 * Fills a panel that summarizes the unlocked bingo modes: the player's level, the cheapest
 * one-card price, and the highest coin, credit and XP screen rewards. OnInitialize creates the
 * view and fills it. OnStart attaches the view to the purchase-bundles base view and subscribes to
 * its close event, and OnStop undoes both steps. OnDispose releases the view. Closing the panel
 * sends a bubbling ShowSelectCardEvent to return to card selection.
 */
using System.Linq;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Room;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Base.Views;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Events;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.NewSegment.Views;
using BB.Controllers;
using Monosyne.Scene.V3.Layout;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.NewSegment
{
    internal class NewSegmentRackController : ControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IBingoSession _bingoSession;
        
        private INewSegmentRackView _view;

        public NewSegmentRackController(
            IUiFactory uiFactory,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IBingoRoomLayoutView bingoRoomLayoutView,
            IBingoSession bingoSession)
        {
            _uiFactory = uiFactory;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _bingoSession = bingoSession;
        }

        protected override void OnInitialize()
        {
            _view = _uiFactory.Create<INewSegmentRackView>(true);

            // Only unlocked modes count. If none are unlocked, the Min and Max calls below throw
            // on the empty sequence.
            var modes = _bffModuleInfoProvider.Model.Modes.Where(m => m.Availability.IsUnlocked).ToArray();
            
            _view.SetLevel(_bingoSession.Game.UserInventory.LevelInfo.Level);
            // Each mode supplies the price of its bundle with CardAmount 1, and First throws if a
            // mode has none. For example, single-card prices of 100 and 80 display 80.
            _view.SetCardCost(modes.Min(m => m.Bundles.First(b => b.CardAmount == 1).Price));
            _view.SetCoinsPayouts(modes.Max(m => m.ScreenRewards.Coins));
            _view.SetCreditsPayouts(modes.Max(m => m.ScreenRewards.Credits));
            _view.SetXpPayouts(modes.Max(m => m.ScreenRewards.Xp));
        }

        protected override void OnStart()
        {
            // Attaching in OnStart and detaching in OnStop keep the view and the handler paired,
            // so a repeated start and stop adds no duplicate handler.
            _bingoRoomLayoutView.GetView<IPurchaseBundlesBaseView>().AddNewSegmentView(_view);
            _view.CloseClicked += ViewOnCloseClicked;
        }

        protected override void OnStop()
        {
            _bingoRoomLayoutView.GetView<IPurchaseBundlesBaseView>().RemoveNewSegmentView(_view);
            _view.CloseClicked -= ViewOnCloseClicked;
        }

        protected override void OnDispose()
        {
            // The view is created once in OnInitialize and disposed here.
            _view.Dispose();
        }

        private void ViewOnCloseClicked()
        {
            DispatchBubblingEvent(ShowSelectCardEvent.Default);
        }
    }
}
