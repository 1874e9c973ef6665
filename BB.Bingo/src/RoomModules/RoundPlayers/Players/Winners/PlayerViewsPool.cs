/*
 * Keeps a pool of player views, creating a set number of them in advance and filling each view it
 * hands out with one player's data. InitPoolAsync starts the creation function that many times at
 * once and returns the results to an ObjectPoolAsync, which is built with that same function.
 * TakeFromPoolAsync takes a view, waits for a flag when flags are enabled, then sets name, avatar,
 * badge path, place and credits. A cancelled take gives an empty OperationResult. Views come back
 * through ReturnToPool, and Dispose disposes the pool.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Pools;
using BB.Bingo.RoomModules.RoundPlayers.Common;
using BB.Bingo.RoomModules.RoundPlayers.Common.Models;
using BB.Bingo.RoomModules.RoundPlayers.Players.Views;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using JetBrains.Annotations;
using Monosyne.Scene.V3;
using static BB.Utils.EnumerableExtensions;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Winners
{
    internal sealed class PlayerViewsPool : IPlayerViewsPool
    {
        private readonly int _poolCapacity;
        private readonly Func<CancellationToken, Task<OperationResult<IPlayerView>>> _createPlayerViewFunc;
        private readonly IRoundPlayersViewsFactory _roundPlayersViewsFactory;
        private readonly IRoundPlayersInfoProvider _roundPlayersInfoProvider;
        private readonly ObjectPoolAsync<IPlayerView> _objectPool;

        public PlayerViewsPool(
            int poolInitialCapacity,
            Func<CancellationToken, Task<OperationResult<IPlayerView>>> createPlayerViewFunc,
            IRoundPlayersViewsFactory roundPlayersViewsFactory,
            IRoundPlayersInfoProvider roundPlayersInfoProvider)
        {
            // This is used only as the number of views that InitPoolAsync creates in advance.
            _poolCapacity = poolInitialCapacity;
            _createPlayerViewFunc = createPlayerViewFunc;
            _roundPlayersViewsFactory = roundPlayersViewsFactory;
            _roundPlayersInfoProvider = roundPlayersInfoProvider;
            _objectPool = new ObjectPoolAsync<IPlayerView>(createPlayerViewFunc);
        }

        public async Task InitPoolAsync(CancellationToken token)
        {
            Task<OperationResult<IPlayerView>>[] tasks = new Task<OperationResult<IPlayerView>>[_poolCapacity];

            for (int i = 0; i < tasks.Length; i++)
            {
                tasks[i] = _createPlayerViewFunc(token);
            }

            var viewsOperation = await TransactionsFacade.CreateAllOrDisposeAsync(tasks, token);
            // On cancellation, any completed result is disposed and nothing is added to the pool.
            if (viewsOperation.IsCancelled || token.IsCancellationRequested)
            {
                viewsOperation.DisposeIfCompleted();
                return;
            }

            foreach (var view in viewsOperation.Result)
            {
                _objectPool.Return(view);
            }
        }

        public async Task<OperationResult<IPlayerView>> TakeFromPoolAsync([NotNull] PlayerModel playerModel, CancellationToken token)
        {
            var createViewOperation = await _objectPool.TakeOneAsync(token);

            if (createViewOperation.IsCancelled || token.IsCancellationRequested)
            {
                // An empty result means the take was cancelled; the caller gets no view.
                return new OperationResult<IPlayerView>();
            }

            var winnerView = createViewOperation.Result;

            if (_roundPlayersInfoProvider.Config.ShowCountryFlag)
            {
                var flagOperation = await _roundPlayersViewsFactory.CreateFlagAsync(playerModel.Flag, token);

                if (flagOperation.IsCancelled || token.IsCancellationRequested)
                {
                    // Both the taken view and the flag are disposed if they completed, so the view
                    // is not returned to the pool.
                    createViewOperation.DisposeIfCompleted();
                    flagOperation.DisposeIfCompleted();
                    return new OperationResult<IPlayerView>();
                }
                winnerView.SetFlag(flagOperation.Result);
            }

            winnerView.SetName(playerModel.Name);

            // A new avatar is created on each take, sized to the view's avatar frame;
            // SetAvatarView disposes the one from an earlier use.
            var avatarView = _roundPlayersViewsFactory.CreateAvatarView(playerModel, winnerView.FrameSize);
            winnerView.SetAvatarView(avatarView);

            // The badge path takes effect only if the pooled view already has a badge view
            // attached.
            winnerView.SetBadgePath(playerModel.BadgePath);

            // With ShowCredits off, 0 is passed, so the credits container stays in "default"; a
            // Rank of 0 leaves the place text empty.
            int credits = _roundPlayersInfoProvider.Config.ShowCredits ? playerModel.Credits : 0;
            winnerView.SetWinnerPlace(playerModel.Rank, credits);

            return new OperationResult<IPlayerView>(winnerView);
        }

        public void ReturnToPool(IPlayerView playerView)
        {
            _objectPool.Return(playerView);
        }

        public void ReturnToPool(IReadOnlyList<IPlayerView> playerViews)
        {
            playerViews.ForEach(ReturnToPool);
        }

        public void Dispose()
        {
            _objectPool.Dispose();
        }
    }
}
