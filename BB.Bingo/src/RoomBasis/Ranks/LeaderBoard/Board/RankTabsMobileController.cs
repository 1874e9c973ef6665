/*
 * Runs the leaderboard on mobile, where the top place button opens a popup with a scrolling table
 * of ranked users instead of switching lists in place. While the popup is open, the controller
 * listens to the table model's winner events and refreshes rows or scrolls to them. Once the popup
 * closes, the listeners are removed and winner views go back to the pool. The row view pool must
 * be initialised first, so the button is wired only after InitPoolAsync completes.
 */
using System.Linq;
using BB.Assets;
using BB.Bingo.City.Common.Events;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList.Views;
using BB.Commands;
using BB.Controllers;
using BB.UI;
using ShowingBehavior = BB.UI.ShowingBehavior;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board
{
    internal class RankTabsMobileController : RankTabsControllerBase
    {
        private const int WinnerItemViewId = 22;

        private readonly IUiFactory _uiFactory;
        private readonly IRankItemViewProvider _itemViewProvider;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ViewContextFactory _viewContextFactory;

        private IRankListPopupMobile _rankListPopup;
        
        public RankTabsMobileController(IUiFactory uiFactory
                                       ,IRankItemViewProvider itemViewProvider
                                       ,IShowPopupCommand showPopupCommand
                                       ,ViewContextFactory viewContextFactory)
        {
            _uiFactory = uiFactory;
            _itemViewProvider = itemViewProvider;
            _showPopupCommand = showPopupCommand;
            _viewContextFactory = viewContextFactory;
        }

        protected override void OnInitialize()
        {
            // The popup is created lazily and kept for the controller's lifetime; OnDispose
            // disposes it.
            _rankListPopup = _uiFactory.Create<IRankListPopupMobile>(lazy: true);
        }

        protected override async void OnStart()
        {
            await _itemViewProvider.InitPoolAsync(StopToken);

            if(IsControllerDead)
            { return;}

            RankView.TopPlaceButtonClicked += OnShowExpandedListBtnClicked;
        }

        protected override void OnStop()
        {
            RankView.TopPlaceButtonClicked -= OnShowExpandedListBtnClicked;
        }

        protected override void OnDispose()
        {
            _rankListPopup.Dispose();
        }

        private async void OnShowExpandedListBtnClicked()
        {
            RankView.DisableTopRankButtons();

            await ShowRankUserListPopupAsync();

            RankView.EnableTopRankButtons();
        }

        private void OnWinnerUpdate(int index, RankUser model)
        {
            // A winner row that is visible now is refreshed at once. If the row comes just after
            // the last visible one, e.g. index 10 with rows 5 to 9 visible, the next page is shown
            // and the refresh waits for the scroll to finish. Rows further away, such as 12, are
            // left alone.
            var visibleIndexes = _rankListPopup.RankListComponent.VisibleIndexes;

            if (visibleIndexes.Exists(vi => vi.Index.Row == index))
            {
                RankUserTableModel.UpdateItem(index, WinnerItemViewId);
                return;
            }
            
            if (visibleIndexes.Count > 0
                && !visibleIndexes.Exists(vi => vi.Index.Row == index)
                && visibleIndexes[visibleIndexes.Count - 1].Index.Row < index
                && index == visibleIndexes[visibleIndexes.Count - 1].Index.Row + 1)
            {
                // The scroll handler is attached before the page is requested, so a ScrollFinished
                // raised by that request is not missed.
                StartItemAnimAfterPageScrolled(index);
                _rankListPopup.RankListComponent.ShowNextPage();
            }
        }

        private void OnFlushWinners()
        {
            // Returns winner views to the pool, then jumps back to the first page.
            _itemViewProvider.ClearWinners();
            _rankListPopup.RankListComponent.ShowFirstPage();
        }

        private async System.Threading.Tasks.Task ShowRankUserListPopupAsync()
        {
            SubscribeModelEvents(RankUserTableModel);

            DispatchBubblingEvent(BingoRequestHideTopPanelEvent.Default);
            
            // Index of the last winner, clamped to 0 when there are none, e.g. 3 winners give 2
            // and 0 winners give 0.
            var lastWinnerIndex = System.Math.Max(RankUserTableModel.Winners.Count - 1, 0);
            var binding = new RankItemBinding(() => new RankScrollItemView(Canvas.Game), _itemViewProvider);

            _rankListPopup.RankListComponent.CreateTableView(binding, RankUserTableModel, lastWinnerIndex);

            using (var viewContext = _viewContextFactory(Canvas, nameof(RankTabsMobileController)))
            {
                // Awaits until the popup closes; the table view, top panel and model subscriptions
                // are then undone in reverse order of setup.
                await _showPopupCommand.ShowPopupAsync(_rankListPopup, viewContext, StopToken, ShowingBehavior.ShowingBehaviors.Null);
            }

            _rankListPopup.RankListComponent.RemoveTableView();
            
            DispatchBubblingEvent(BingoRequestShowTopPanelEvent.Default);

            UnSubscribeModelEvents(RankUserTableModel);
            _itemViewProvider.ClearWinners();
        }

        private void SubscribeModelEvents(RankUserTableModel model)
        {
            model.FlushWinners += OnFlushWinners;
            model.WinnerUpdate += OnWinnerUpdate;
        }

        private void UnSubscribeModelEvents(RankUserTableModel model)
        {
            model.FlushWinners -= OnFlushWinners;
            model.WinnerUpdate -= OnWinnerUpdate;
        }

        private void StartItemAnimAfterPageScrolled(int index)
        {
            // The delegate is declared first so the lambda can refer to itself and unsubscribe
            // after one call, which makes each refresh fire only once.
            System.Action onComplete = null;
            onComplete = () =>
            {
                _rankListPopup.RankListComponent.ScrollFinished -= onComplete;
                RankUserTableModel.UpdateItem(index, WinnerItemViewId);
            };
            _rankListPopup.RankListComponent.ScrollFinished += onComplete;
        }
    }
}
