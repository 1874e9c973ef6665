/*
 * Drives the visuals of cell mods. DefaultModApplyStrategy shows a mod with an optional entry
 * animation and then an idle view, removes it with an optional exit animation, and plays a collect
 * animation using a pooled view. Each operation links the caller's token with one that Dispose
 * cancels, and animations play only while the game is running and no scroll is in progress. For
 * each animation, factories are tried from highest priority down and only the first that produces
 * an action plays. ModApplier forwards every call to a single strategy, and the factory builds
 * strategies from a render node through a delegate.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Nodes;
using BB.Bingo.Common.Pools;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Common.Services;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Monosyne;
using Newtonsoft.Json.Serialization;
using XLog;
using System;
using BB.Bingo.Common.Views;
using BB.Bingo.RoomBasis.BingoCards.Card.Common;
using BB.Features.PowerUps.Models;
using Monosyne.Actions;
using Monosyne.Extensions;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Utils.Extensions;

namespace BB.Bingo.RoomBasis.BingoCards.Card.ModApplier
{
    internal class DefaultModApplyStrategy : IModApplyStrategy
    {
        private readonly Game _game;
        private readonly IScrollStatusService _scrollStatusService;
        private readonly IEnumerable<ICellShowModAnimatorFactory> _modShowAnimationFactories;
        private readonly IEnumerable<ICellRevokeModAnimatorFactory> _modRevokeAnimationFactories;
        private readonly IEnumerable<ICellCollectModAnimationFactory> _modCollectAnimationFactories;
        /// <summary>
        /// Each action started by the three play methods is added here so StopAllAnimations can end
        /// it; the list is emptied only in Dispose.
        /// </summary>
        private readonly List<AbstractAction> _activeActions = new List<AbstractAction>();
        private readonly ReferenceRenderNode _renderNode;
        private readonly ICellModsViewFactory _cellModsFactory;
        /// <summary>
        /// Holds one pool of pick-animation views per mod type, created through the mods view
        /// factory; CollectModAsync takes views from it and returns them.
        /// </summary>
        private readonly ObjectPoolsContainer<IModPickAnimView, BingoModifiers> _objectPoolsContainer;
        /// <summary>
        /// Cancelled by Dispose and linked into every operation's token, so disposing the strategy
        /// stops in-flight work.
        /// </summary>
        private readonly CancellationTokenSource _disposeTokenSource;

        public DefaultModApplyStrategy(ReferenceRenderNode renderNode,
            ICellModsViewFactory cellModsFactory,
            Game game,
            IScrollStatusService scrollStatusService,
            ICellShowModAnimatorFactory[] modShowAnimationFactories,
            ICellRevokeModAnimatorFactory[] modRevokeAnimationFactories,
            ICellCollectModAnimationFactory[] modCollectAnimationFactories)
        {
            _renderNode = renderNode;
            _cellModsFactory = cellModsFactory;
            _game = game;
            _scrollStatusService = scrollStatusService;
            // Sorts each array in place by descending priority: priorities 1, 5, 3 become 5, 3, 1,
            // so the play loops try the highest first. The caller's arrays are reordered as well.
            Array.Sort(modShowAnimationFactories, (i1, i2) => i2.Priority.CompareTo(i1.Priority));
            Array.Sort(modRevokeAnimationFactories, (i1, i2) => i2.Priority.CompareTo(i1.Priority));
            Array.Sort(modCollectAnimationFactories, (i1, i2) => i2.Priority.CompareTo(i1.Priority));
            _modShowAnimationFactories = modShowAnimationFactories;
            _modRevokeAnimationFactories = modRevokeAnimationFactories;
            _modCollectAnimationFactories = modCollectAnimationFactories;
            _objectPoolsContainer = new ObjectPoolsContainer<IModPickAnimView, BingoModifiers>(cellModsFactory.GetPickViewAsync);
            _disposeTokenSource = new CancellationTokenSource();
        }

        public virtual async Task ApplyAsync(
            ICardCellView cellView,
            CellModModel mod,
            bool animated,
            CancellationToken token)
        {
            var cancellationToken = CancellationTokenSource.CreateLinkedTokenSource(_disposeTokenSource.Token, token);

            // Animation is skipped when not requested, when the game is not running, or while
            // scrolling; the idle view is then set directly.
            if (animated && _game.GameState == GameState.Running && !_scrollStatusService.IsScrollRunning)
            {
                await PlayShowModAnimationAsync(cellView, mod, cancellationToken.Token);

                // Returns before SetIdleAsync, so no idle view is placed after cancellation.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }
            }
            await SetIdleAsync(cellView, mod, cancellationToken.Token);
        }

        public async Task RevokeAsync(
            ICardCellView cellView,
            CellModModel mod,
            bool animated,
            CancellationToken token)
        {
            var cancellationToken = CancellationTokenSource.CreateLinkedTokenSource(_disposeTokenSource.Token, token);
            // The idle cover is removed first and synchronously, so it is gone before any exit
            // animation plays, and it is removed even when no animation plays.
            RevokeIdle(cellView);

            if (animated && _game.GameState == GameState.Running && !_scrollStatusService.IsScrollRunning)
            {
                await PlayHideModAnimationAsync(cellView, mod, cancellationToken.Token);
            }
        }

        public void StopAllAnimations()
        {
            // The list is not cleared here, so the same actions stay recorded after they are
            // ended.
            foreach (var action in _activeActions)
            {
                action.End();
            }
        }

        public async Task CollectModAsync(ICardCellView cellView, CellModModel mod, CancellationToken token)
        {
            var cancellationToken = CancellationTokenSource.CreateLinkedTokenSource(_disposeTokenSource.Token, token).Token;
            var modCollectPool = _objectPoolsContainer.GetViewsPool(mod.Type);
            // Waits for a view of this mod type from its pool; a cancelled take returns before
            // there is anything to release.
            var operationResult = await modCollectPool.TakeOneAsync(cancellationToken);

            if (operationResult.IsCancelled)
            {
                return;
            }

            var animView = operationResult.Result;

            // If cancellation arrives after the take, the view is disposed instead of being
            // returned to the pool.
            if (cancellationToken.IsCancellationRequested)
            {
                animView.Dispose();
                return;
            }
            animView.SetText(mod.Parameters);

            // When the game is not running or a scroll is in progress, no animation plays and the
            // view goes straight back to the pool.
            if (_game.GameState == GameState.Running && !_scrollStatusService.IsScrollRunning)
            {
                await PlayCollectModAnimationAsync(cellView, animView, mod, cancellationToken);

                if (cancellationToken.IsCancellationRequested)
                {
                    animView.Dispose();
                    return;
                }
            }
            // Only a run that was not cancelled returns the view for reuse.
            modCollectPool.Return(animView);
        }

        public virtual void Dispose()
        {
            // Cancel runs first so operations awaiting linked tokens see cancellation before the
            // pools and render infos are torn down.
            _disposeTokenSource.Cancel();
            _objectPoolsContainer.Dispose();
            _activeActions.Clear();
            _renderNode.Infos.Clear();
        }

        /// <summary>
        /// Removes one idle cover per call: the animated cover if present, otherwise the static
        /// one. The property is cleared before its node is disposed, so the view no longer refers
        /// to a disposed node.
        /// </summary>
        private static void RevokeIdle(ICardCellView cellView)
        {
            if (cellView.ModCoverNode != null)
            {
                var node = cellView.ModCoverNode.Node;
                cellView.ModCoverNode = null;
                node.Dispose();
            }
            else if (cellView.StaticModCover != null)
            {
                var node = cellView.StaticModCover.Node;
                cellView.StaticModCover = null;
                node.Dispose();
            }
        }

        private async Task PlayCollectModAnimationAsync(ICardCellView cellView,
            IPlayableContentView animView,
            CellModModel mod,
            CancellationToken token)
        {
            // Factories are in descending priority, and an incomplete result moves on to the next
            // one. The first completed action is recorded, started on the cell's frame pulse and
            // awaited, and then the loop ends. If no factory completes, nothing plays.
            foreach (var factory in _modCollectAnimationFactories)
            {
                var operation = await factory.CreateAsync(cellView, animView, mod, _renderNode, token);

                if (token.IsCancellationRequested)
                {
                    return;
                }

                if (operation.IsCompleted)
                {
                    var action = operation.Result;
                    _activeActions.Add(action);
                    await action.StartActionAsync(cellView.FramePulse, token);
                    return;
                }
            }
        }

        private async Task PlayHideModAnimationAsync(ICardCellView cellView, CellModModel mod, CancellationToken token)
        {
            // Same first-match rule as the collect animation, using the revoke factories.
            foreach (var revokeModAnimatorFactory in _modRevokeAnimationFactories)
            {
                var operation = await revokeModAnimatorFactory.CreateAsync(cellView, mod, _renderNode, token);

                if (token.IsCancellationRequested)
                {
                    return;
                }

                if (operation.IsCompleted)
                {
                    var action = operation.Result;
                    _activeActions.Add(action);
                    await action.StartActionAsync(cellView.FramePulse, token);
                    return;
                }
            }
        }

        private async Task PlayShowModAnimationAsync(ICardCellView cellView, CellModModel mod, CancellationToken token)
        {
            // Same first-match rule, using the show factories; cancellation seen after any
            // CreateAsync stops the search.
            foreach (var factory in _modShowAnimationFactories)
            {
                var operation = await factory.CreateAsync(cellView, mod, _renderNode, token);

                if (token.IsCancellationRequested)
                {
                    return;
                }

                if (operation.IsCompleted)
                {
                    var action = operation.Result;
                    _activeActions.Add(action);
                    await action.StartActionAsync(cellView.FramePulse, token);
                    return;
                }
            }
        }

        private async Task SetIdleAsync(ICardCellView cellView, CellModModel mod, CancellationToken token)
        {
            // EMPTY mods get no idle view, and an existing static cover is kept rather than
            // replaced.
            if (mod.Type == BingoModifiers.EMPTY || cellView.StaticModCover != null)
            {
                return;
            }

            var operationResult = await _cellModsFactory.GetIdleViewAsync(mod.Type, token);

            // Cancellation while loading leaves the cell without an idle view.
            if (operationResult.IsCancelled)
            {
                return;
            }
            var idleView = operationResult.Result;

            // Static mods go into the static cover slot and others into the animated one;
            // RevokeIdle clears these same two slots.
            if (mod.IsStaticMode)
            {
                cellView.SetStaticModIdle(idleView);
            }
            else
            {
                cellView.SetModIdle(idleView);
            }
            // Playback starts only after the view is attached to the cell.
            idleView.Play();
        }
    }

    /// <summary>
    /// Builds strategies for a given render node by invoking the injected delegate.
    /// </summary>
    internal class DefaultModApplyStrategyFactory : IModApplyStrategyFactory
    {
        private readonly Func<ReferenceRenderNode, IModApplyStrategy> _modApplyStrategyFactory;

        public DefaultModApplyStrategyFactory(Func<ReferenceRenderNode, IModApplyStrategy> modApplyStrategyFactory)
        {
            _modApplyStrategyFactory = modApplyStrategyFactory;
        }

        public IModApplyStrategy Create(ReferenceRenderNode renderNode)
        {
            return _modApplyStrategyFactory.Invoke(renderNode);
        }
    }

    internal class ModAnimationParameters
    {
        public ModAnimationParameters(ICardCellView cellView, string soundId, Vector2D scale, bool visible)
        {
            CellView = cellView;
            SoundId = soundId;
            Scale = scale;
            Visible = visible;
        }

        public ICardCellView CellView { get; }

        public string SoundId { get; }

        public Vector2D Scale { get; }

        public bool Visible { get; }
    }

    /// <summary>
    /// Every call goes to a single strategy, and Dispose disposes that strategy, so the applier
    /// owns the strategy it was given.
    /// </summary>
    internal class ModApplier : IModApplier, IDisposable
    {
        private readonly IModApplyStrategy _modApplyStrategy;

        public ModApplier(IModApplyStrategy modApplyStrategy)
        {
            _modApplyStrategy = modApplyStrategy;
        }

        public Task ApplyAsync(ICardCellView cellView, CellModModel mod, bool animated, CancellationToken token)
        {
            return _modApplyStrategy.ApplyAsync(cellView, mod, animated, token);
        }

        public Task RevokeAsync(ICardCellView cellView, CellModModel mod, bool animated, CancellationToken token)
        {
            return _modApplyStrategy.RevokeAsync(cellView, mod, animated, token);
        }

        public void StopAllAnimations()
        {
            _modApplyStrategy.StopAllAnimations();
        }

        public Task CollectModAsync(ICardCellView cellView, CellModModel mod, CancellationToken token)
        {
            return _modApplyStrategy.CollectModAsync(cellView, mod, token);
        }

        public virtual void Dispose()
        {
            _modApplyStrategy.Dispose();
        }
    }
}
