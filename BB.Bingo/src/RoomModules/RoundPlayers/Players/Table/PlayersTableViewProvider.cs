/*
 * Supplies player views for the table, taking them from a pool filled by the round-players views
 * factory and caching them per player. Players with a nonzero rank are treated as winners and
 * cached by WinnerId, apart from ordinary players, who are keyed by Id. Contains, TryGet and
 * PushInCache all repeat this rank test, and it must stay the same in all three. ClearWinners
 * returns winner views to the pool, while ordinary views stay cached. One cancellation source,
 * cancelled in Dispose, stops pending pool loads and makes later GetAsync calls return a default
 * result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.RoundPlayers.Common;
using BB.Bingo.RoomModules.RoundPlayers.Common.Models;
using BB.Bingo.RoomModules.RoundPlayers.Players.Views;
using BB.Bingo.RoomModules.RoundPlayers.Players.Winners;
using BB.Utils;
using Core;
using Monosyne.Components;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Table
{
    internal class PlayersTableViewProvider : IPlayersTableViewProvider
    {
        private const int TableViewsPoolInitialCapacity = 40;

        private readonly Dictionary<long, IPlayerView> _cache = new Dictionary<long, IPlayerView>();

        private readonly IPlayerViewsPool _tablePlayersViewsPool;

        private readonly CancellationTokenSource _cancellationTokenSource;

        private readonly Dictionary<long, IPlayerView> _winnerCache = new Dictionary<long, IPlayerView>();

        public PlayersTableViewProvider(
            Func<int, Func<CancellationToken, Task<OperationResult<IPlayerView>>>, IPlayerViewsPool>
                tableViewsPoolFactory,
            IRoundPlayersViewsFactory roundPlayersViewsFactory)
        {
            // The pool gets the factory's view-creation method and uses it to fill itself.
            _tablePlayersViewsPool = tableViewsPoolFactory(TableViewsPoolInitialCapacity,
                roundPlayersViewsFactory.CreatePlayerViewAsync);
            _cancellationTokenSource = new CancellationTokenSource();
        }

        public void ClearWinners()
        {
            // Each winner view is detached before it goes back to the pool, so a reused view
            // starts without a parent.
            foreach (var playerView in _winnerCache.Values)
            {
                if (playerView.HasParent())
                {
                    playerView.RemoveFromParent();
                }

                _tablePlayersViewsPool.ReturnToPool(playerView);
            }

            _winnerCache.Clear();
        }

        public Task InitCacheAsync(CancellationToken token) => _tablePlayersViewsPool.InitPoolAsync(token);

        public bool Contains(PlayerModel player)
        {
            return player.Rank != 0
                ? _winnerCache.ContainsKey(player.WinnerId)
                : _cache.ContainsKey(player.Id);
        }

        public async Task<OperationResult<IPlayerView>> GetAsync(PlayerModel player)
        {
            // After Dispose, a default-constructed result is returned and the pool is not touched.
            if (_cancellationTokenSource.IsCancellationRequested)
            {
                return new OperationResult<IPlayerView>();
            }

            if (TryGet(player, out var view))
            {
                return new OperationResult<IPlayerView>(view);
            }

            var result = await _tablePlayersViewsPool.TakeFromPoolAsync(player,
                _cancellationTokenSource.Token);
            // Only completed results are cached; any other result is passed back unchanged.
            if (result.IsCompleted)
            {
                PushInCache(player, result.Result);
            }

            return result;
        }

        public bool TryGet(PlayerModel player, out IPlayerView view)
        {
            return player.Rank != 0
                ? _winnerCache.TryGetValue(player.WinnerId, out view)
                : _cache.TryGetValue(player.Id, out view);
        }

        public void Dispose()
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource.Dispose();

            _cache.Values.ForEach(i => i.Dispose());
            _cache.Clear();
            _winnerCache.Values.ForEach(i => i.Dispose());
            _winnerCache.Clear();
            _tablePlayersViewsPool.Dispose();
        }

        /// <summary>
        /// If the key already has a view, that view is detached with deferred removal and returned
        /// to the pool before the new one replaces it, so a key never holds two views. Example: two
        /// loads for player 5 both complete, and the second returns the first one's view to the
        /// pool.
        /// </summary>
        private void PushInCache(PlayerModel player, IPlayerView view)
        {
            var cache = player.Rank == 0 ? _cache : _winnerCache;
            var id = player.Rank == 0 ? player.Id : player.WinnerId;

            if (cache.TryGetValue(id, out var oldView))
            {
                if (oldView.HasParent())
                {
                    oldView.RemoveFromParent(ComponentRemoveMode.Deferred);
                }

                _tablePlayersViewsPool.ReturnToPool(oldView);
            }

            cache[id] = view;
        }
    }
}
