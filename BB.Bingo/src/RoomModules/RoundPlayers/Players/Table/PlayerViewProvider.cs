/*
 * Loads and caches player views for the round players table, passing factory calls through a queue
 * sized ten. Players with Rank 0 are cached by Id and ranked players by WinnerId in a separate
 * cache. GetAsync returns a cached view, joins a pending load for the same model, or queues a new
 * one. UpdateCache preloads uncached players in batches of ten. Dispose cancels outstanding loads
 * and releases every cached view; ClearWinners releases only winner views.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.RoundPlayers.Common;
using BB.Bingo.RoomModules.RoundPlayers.Common.Models;
using BB.Bingo.RoomModules.RoundPlayers.Players.Views;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne.Components;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Table
{
    internal class PlayerViewProvider: IPlayerViewProvider
    {
        /// <summary>
        /// Used both as the queue size and as the UpdateCache batch size.
        /// </summary>
        private const int TaskCount = 10;

        #region Fields

        private readonly IRoundPlayersViewsFactory _roundPlayersViewsFactory;
        private readonly TaskQueuer _taskQueuer;
        private readonly CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Lets concurrent GetAsync calls for the same model share one load instead of creating
        /// duplicate views.
        /// </summary>
        private readonly Dictionary<PlayerModel, Task<OperationResult<IPlayerView>>> _pendingTasks = new Dictionary<PlayerModel, Task<OperationResult<IPlayerView>>>();
        private readonly Dictionary<int, IPlayerView> _cache = new Dictionary<int, IPlayerView>();
        private readonly Dictionary<int, IPlayerView> _winnerCache = new Dictionary<int, IPlayerView>();
        
        #endregion

        #region Initialization

        public PlayerViewProvider(IRoundPlayersViewsFactory roundPlayersViewsFactory)
        {
            _roundPlayersViewsFactory = roundPlayersViewsFactory;
            _taskQueuer = new TaskQueuer(TaskCount);
            _cancellationTokenSource = new CancellationTokenSource();
        }
            
        #endregion
        
        #region Input

        public void ClearWinners()
        {
            // Views with a parent are pruned from it; the rest are disposed directly.
            foreach (var view in _winnerCache.Values)
            {
                if (view.HasParent())
                {
                    view.RemoveFromParent(ComponentRemoveMode.Prune);
                }
                else
                {
                    view.Dispose();
                }
            }
            _winnerCache.Clear();
        }

        public async void UpdateCache(IReadOnlyList<PlayerModel> players)
        {
            var items = players.Where(i => !Contains(i)).ToList();
            // Ceiling division: 23 uncached players give 2 full pages plus 1 for the remainder of
            // 3, so batches of 10, 10 and 3.
            var pagesCount = items.Count / TaskCount;
            if (items.Count % TaskCount > 0)
            {
                pagesCount++;
            }
            // Batches not yet begun are skipped once Dispose has cancelled the loads.
            for (var currentPage = 0; currentPage < pagesCount && !_cancellationTokenSource.IsCancellationRequested; currentPage++)
            {
                await Task.WhenAll(items.Skip(TaskCount * currentPage).Take(TaskCount).Select(GetAsync));
            }
        }

        public bool Contains(PlayerModel player)
        {
            // Rank 0 selects the Id cache; any other rank selects the winner cache keyed by
            // WinnerId.
            return player.Rank == 0 ? _cache.ContainsKey(player.Id) : _winnerCache.ContainsKey(player.WinnerId);
        }

        public async Task<OperationResult<IPlayerView>> GetAsync(PlayerModel player)
        {
            if (TryGet(player, out var cachedView))
            {
                return new OperationResult<IPlayerView>(cachedView);
            }
            if (!_pendingTasks.TryGetValue(player, out var pendingTask))
            {
                var token = _cancellationTokenSource.Token;
                // The token is read before the queued work runs, so a later Dispose still signals
                // loads that are waiting in the queue.
                pendingTask = _taskQueuer.PerformInQueue(() => LoadItemViewAsync(player, token), token, new OperationResult<IPlayerView>());
                _pendingTasks[player] = pendingTask;
            }
            var result = await pendingTask;
            // By this point a successful load has been cached, so later calls for this player are
            // answered by TryGet.
            _pendingTasks.Remove(player);
            return result;
        }

        public bool TryGet(PlayerModel player, out IPlayerView view)
        {
            return player.Rank == 0 ? _cache.TryGetValue(player.Id, out view) : _winnerCache.TryGetValue(player.WinnerId, out view);
        }

        public void Dispose()
        {
            // The token source is cancelled before disposal, so queued and running loads are
            // signalled here.
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Dispose();
            ClearWinners();
            // Ordinary views are disposed directly, unlike winner views, which are pruned from
            // their parent when they have one.
            _cache.Values.ForEach(i => i.Dispose());
            _cache.Clear();
        }
        
        #endregion

        #region Internal

        private async Task<OperationResult<IPlayerView>> LoadItemViewAsync(PlayerModel player, CancellationToken token)
        {
            // Checked again because another load may have cached this player while this one waited
            // in the queue; the cached view is detached from its parent for reuse.
            if (TryGet(player, out var cachedView))
            {
                if (cachedView.HasParent())
                {
                    cachedView.RemoveFromParent(ComponentRemoveMode.Detach);
                }
                return new OperationResult<IPlayerView>(cachedView);
            }
            var itemResult = await _roundPlayersViewsFactory.CreatePlayerViewAsync(player, token);
            // A cancelled load is returned without caching.
            if(itemResult.IsCancelled || token.IsCancellationRequested)
            {
                return itemResult;
            }
            PushInCache(player, itemResult.Result);
            return itemResult;
        }

        private void PushInCache(PlayerModel player, IPlayerView view)
        {
            var container = player.Rank == 0 ? _cache : _winnerCache;
            var key = player.Rank == 0 ? player.Id : player.WinnerId;
            // A view already stored under the same key is detached and disposed before being
            // replaced.
            if(container.TryGetValue(key, out var itemView))
            {
                if (itemView.HasParent())
                {
                    itemView.RemoveFromParent(ComponentRemoveMode.Detach);
                }
                itemView.Dispose();
            }
            container[key] = view;
        }
        
        #endregion
    }
}
