/*
 * Drives the expanded, paginated leaderboard list. It creates the list view once, and on each
 * start builds a table bound to the shared rank user model, mounts it under the placeholder and
 * listens for winner changes. A winner update inside the visible rows is re-rendered at once with
 * role 22. An update for the row just after the last visible one scrolls to the next page and
 * re-renders that row once the scroll finishes. Stop undoes start in reverse order, and disposal
 * destroys the view.
 */
using System;
using System.Linq;
using BB.Assets;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList.Views;
using BB.Controllers;
using Monosyne.MVC;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList
{
    internal class RankExpandedController : RankListControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IRankItemViewProvider _itemViewProvider;

        private IRankExpandedView _expandedListView;

        public RankExpandedController(
            IUiFactory uiFactory,
            IRankItemViewProvider itemViewProvider)
        {
            _uiFactory = uiFactory;
            _itemViewProvider = itemViewProvider;
        }

        protected override void OnInitialize()
        {
            _expandedListView = _uiFactory.Create<IRankExpandedView>(true);
        }

        protected override void OnStart()
        {
            // The table opens at the page holding the last winner's row. With 5 winners the start
            // index is 4, and with no winners it stays 0 instead of going to -1.
            var staticUsersSize = Math.Max(RankUserTableModel.Winners.Count - 1, 0);

            // Each scroll cell is a new RankScrollItemView in the list content's game, while the
            // rank views themselves come from the shared provider.
            var binding = new RankItemBinding(() => new RankScrollItemView(_expandedListView.Content.Game), _itemViewProvider);

            _expandedListView.RankListComponent.CreateTableView(binding, RankUserTableModel, staticUsersSize);

            UserListPlaceholder.AddChild(_expandedListView);

            // Subscribing after the table exists means the handlers always find a table to query.
            // OnStop unsubscribes before it removes the table.
            SubscribeModelEvents(RankUserTableModel);
        }

        protected override void OnStop()
        {
            UnSubscribeModelEvents(RankUserTableModel);

            _expandedListView.RankListComponent.RemoveTableView();

            UserListPlaceholder.RemoveChild(_expandedListView);
        }

        protected override void OnDispose()
        {
            _expandedListView.Dispose();
        }

        /// <summary>
        /// Only the visible row, or the row right after the last visible one, is acted on. Updates
        /// to any other row are not handled here.
        /// </summary>
        private void OnWinnerUpdate(int index, RankUser model)
        {
            var visibleIndexes = _expandedListView.RankListComponent.VisibleIndexes;

            // if updated item is in current visible range
            var isVisible = visibleIndexes.Exists(vi => vi.Index.Row == index);
            if (isVisible)
            {
                RankUserTableModel.UpdateItem(index, 22);
                return;
            }

            // if updated item is not in current visible range but placed immediately after last visible
            var isNextPageItem = visibleIndexes.Count > 0
                                 && !visibleIndexes.Exists(vi => vi.Index.Row == index)
                                 && visibleIndexes[visibleIndexes.Count - 1].Index.Row < index
                                 && index == visibleIndexes[visibleIndexes.Count - 1].Index.Row + 1;
            // Example: with rows 6 to 8 visible, an update at index 9 triggers a page scroll, and
            // the re-render is deferred until that scroll ends.
            if (isNextPageItem)
            {
                // The handler is attached before the scroll starts, so the ScrollFinished raised
                // after ShowNextPage is not missed.
                StartItemAnimAfterPageScrolled(index);
                _expandedListView.RankListComponent.ShowNextPage();
            }
        }

        private void OnFlushWinners()
        {
            // Cached winner views are dropped from the provider, and the list returns to its first
            // page.
            _itemViewProvider.ClearWinners();
            _expandedListView.RankListComponent.ShowFirstPage();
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
            // The delegate is declared before it is assigned so the lambda can unsubscribe itself,
            // which makes it run for exactly one finished scroll.
            Action scrollFinished = null;
            scrollFinished = () =>
            {
                _expandedListView.RankListComponent.ScrollFinished -= scrollFinished;
                RankUserTableModel.UpdateItem(index, 22);
            };

            _expandedListView.RankListComponent.ScrollFinished += scrollFinished;
        }
    }
}
