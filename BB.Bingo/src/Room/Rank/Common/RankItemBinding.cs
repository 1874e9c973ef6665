using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList.Views;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using Core;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Bingo.Room.Rank.Common
{
    /// <summary>
    /// Binds leaderboard rows to views. A cached view is applied at once, and an uncached one is
    /// fetched asynchronously.
    /// </summary>
    class RankItemBinding : DataViewBinding
    {
        /// <summary>
        /// Role value that forces a row to wait for its view again even while a fetch for the same
        /// user is already pending.
        /// </summary>
        private const int ReloadScrollRole = 22;

        private readonly Func<RankScrollItemView> _scrollFactory;
        private readonly IRankItemViewProvider _itemViewProvider;
        /// <summary>
        /// Holds one in-flight fetch per user, so rows that scroll back into view share a single
        /// request instead of starting duplicates.
        /// </summary>
        private readonly Dictionary<RankUser, Task<OperationResult<IRankItemView>>> _pendingTasks;
        private readonly Dictionary<RankScrollItemView, RankUser> _boundModels;

        public RankItemBinding(Func<RankScrollItemView> scrollFactory, IRankItemViewProvider itemViewProvider)
        {
            _scrollFactory = scrollFactory;
            _itemViewProvider = itemViewProvider;
            _pendingTasks = new Dictionary<RankUser, Task<OperationResult<IRankItemView>>>();
            _boundModels = new Dictionary<RankScrollItemView, RankUser>();
        }

        protected override Type DataTypeToItemType(Type type, Index index)
        {
            return typeof(RankScrollItemView);
        }

        protected override IScrollItem CreateItemByType(Type type)
        {
            return _scrollFactory();
        }

        protected override void SetDataInternal(IScrollItem so, Index index, object data, int role)
        {
            if (so is RankScrollItemView scrollItem)
            {
                var model = (RankUser) data;
                // A cached view is applied synchronously, which avoids a visible gap while the row
                // is recycled.
                if (_itemViewProvider.TryGet(model, out var view))
                {
                    _boundModels[scrollItem] = model;
                    scrollItem.SetViewData(view, role);
                }
                else
                {
                    SetViewData(scrollItem, model, role);
                }
            }
        }

        /// <summary>
        /// async void: exceptions from the fetch are not observed by the caller. The scroll item
        /// may have been recycled for another user by the time the task finishes; it then keeps that
        /// user's view.
        /// </summary>
        private async void SetViewData(RankScrollItemView scrollItem, RankUser model, int role)
        {
            // A repeated request from a row already bound to a user whose fetch is pending is dropped,
            // unless it is a reload, which awaits the same task.
            var alreadyBound = _boundModels.TryGetValue(scrollItem, out var bound) && Equals(bound, model);
            _boundModels[scrollItem] = model;
            if (_pendingTasks.ContainsKey(model) && alreadyBound && role != ReloadScrollRole)
            {
                return;
            }

            if (!_pendingTasks.TryGetValue(model, out var task))
            {
                task = _itemViewProvider.GetAsync(model);
                _pendingTasks[model] = task;
            }

            var result = await task;
            // The entry is removed after the await, so a failed fetch can be retried on the next
            // bind.
            _pendingTasks.Remove(model);

            if (!_boundModels.TryGetValue(scrollItem, out var current) || !Equals(current, model))
            {
                return;
            }

            // On failure the row keeps whatever it showed before.
            if (result.IsCompleted)
            {
                scrollItem.SetViewData(result.Result, role);
            }
        }
    }
}
