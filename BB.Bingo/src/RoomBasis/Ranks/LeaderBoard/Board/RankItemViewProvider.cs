/*
 * Hands out leaderboard row views from a shared pool and keeps them so that a user's row can be
 * reused. Users with rank 0 are cached by Id in one dictionary, and ranked users by WinnerId in
 * another, so the choice made in TryGetForTable and in PushInCache must agree. A third list tracks
 * views handed out for recycling, and each one goes back to the pool once it has no parent.
 * InitPoolAsync must finish before any view is requested, since every view comes from the pool.
 */
using BB.Assets;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Utils;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board
{
    internal class RankItemViewProvider : IRankItemViewProvider
    {
        private readonly IRankItemViewsPool _rankItemViewsPool;

        /// <summary>
        /// Views for rank 0 users, keyed by user Id, kept until Dispose or until replaced.
        /// </summary>
        private readonly Dictionary<int, IRankItemView> _tableCache = new Dictionary<int, IRankItemView>();
        /// <summary>
        /// Views for ranked users, keyed by WinnerId, emptied and returned to the pool by
        /// ClearWinners.
        /// </summary>
        private readonly Dictionary<int, IRankItemView> _tableWinnerCache = new Dictionary<int, IRankItemView>();
        private readonly IList<IRankItemView> _recycleCache = new List<IRankItemView>();

        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        public RankItemViewProvider(IRankItemViewsPool rankItemViewsPool)
        {
            _rankItemViewsPool = rankItemViewsPool;
        }

        public Task InitPoolAsync(CancellationToken token)
        {
            return _rankItemViewsPool.InitPoolAsync(token);
        }

        public bool TryGetForTable(RankUser user, out IRankItemView view)
        {
            return user.Rank == 0 ? _tableCache.TryGetValue(user.Id, out view) : _tableWinnerCache.TryGetValue(user.WinnerId, out view);
        }

        public IRankItemView GetRankItemForTable(RankUser user)
        {
            if (TryGetForTable(user, out var view))
            {
                return view;
            }

            var newView = _rankItemViewsPool.TakeFromPool(user);
            PushInCache(user, newView);

            return newView;
        }

        public IRankItemView GetRankItemForRecycle(RankUser user)
        {
            // Iterates over a copy because detached views are removed from the list inside the
            // loop; views still attached to a parent stay tracked.
            foreach (var itemView in _recycleCache.ToArray())
            {
                if (itemView.HasParent())
                {
                    continue;
                }

                _rankItemViewsPool.ReturnToPool(itemView);
                _recycleCache.Remove(itemView);
            }

            var view = _rankItemViewsPool.TakeFromPool(user);
            _recycleCache.Add(view);

            return view;
        }

        public void ClearWinners()
        {
            // Only the winner cache is released here; views for rank 0 users stay cached.
            foreach (var view in _tableWinnerCache.Values)
            {
                _rankItemViewsPool.ReturnToPool(view);
            }

            _tableWinnerCache.Clear();
        }

        public void Dispose()
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();

            // Cached views are disposed directly rather than returned, and the pool itself is
            // disposed last.
            _tableCache.Values.ForEach(i => i.Dispose());
            _tableCache.Clear();

            _tableWinnerCache.Values.ForEach(i => i.Dispose());
            _tableWinnerCache.Clear();

            _recycleCache.ForEach(i => i.Dispose());
            _recycleCache.Clear();

            _rankItemViewsPool.Dispose();
        }

        private void PushInCache(RankUser user, IRankItemView view)
        {
            var cache = user.Rank == 0 
                ? _tableCache 
                : _tableWinnerCache;

            var key = user.Rank == 0 
                ? user.Id 
                : user.WinnerId;

            // A view already stored under the same key is detached from its parent and returned to
            // the pool before the new view takes its slot.
            if (cache.TryGetValue(key, out var oldView))
            {
                if (oldView.HasParent())
                {
                    oldView.RemoveFromParent();
                }

                _rankItemViewsPool.ReturnToPool(oldView);
            }

            cache[key] = view;
        }
    }
}
