/*
 * Wraps an inner mod-apply strategy for cells on communal symbol cards. Applying a mod sets the
 * cell's idle view and, when conditions allow, also plays a one-off show animation, while
 * revoking, collecting and disposal are passed to the inner strategy. Both apply tasks run on a
 * token linked to a private dispose source and the caller's token, so either cancellation stops
 * them. Show animations are kept in a list so StopAllAnimations can end them before stopping the
 * inner strategy's animations. Dispose cancels pending work, clears that list and the render
 * node's Infos, and then disposes the inner strategy.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Nodes;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;
using BB.Bingo.RoomBasis.BingoCards.Common.Services;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.RoomModules.CommunalSymbol.Common;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.CommunalSymbol.Card
{
    internal class CommunalSymbolModApplyStrategy : ICommunalSymbolModApplyStrategy
    {
        private readonly Game _game;
        private readonly IScrollStatusService _scrollStatusService;
        private readonly ICommunalSymbolViewsFactory _communalSymbolViewsFactory;
        private readonly ICellModAnimationsFactory _cellModAnimationsFactory;
        private readonly IModApplyStrategy _modApplyStrategy;
        private readonly ReferenceRenderNode _renderNode;
        private readonly ICellModsViewFactory _cellModsFactory;

        /// <summary>
        /// Cancelled in Dispose and linked into every ApplyAsync call, so view loads and animations
        /// still pending stop when this object is torn down.
        /// </summary>
        private readonly CancellationTokenSource _disposeTokenSource;
        /// <summary>
        /// Holds every show-animation sequence started by PlayShowModAnimationAsync and is cleared
        /// only in Dispose, so StopAllAnimations calls End on each sequence started since creation.
        /// </summary>
        private readonly List<AbstractAction> _activeActions = new List<AbstractAction>();

        public CommunalSymbolModApplyStrategy(ReferenceRenderNode renderNode,
            ICellModsViewFactory cellModsFactory,
            Game game,
            IScrollStatusService scrollStatusService,
            ICommunalSymbolViewsFactory communalSymbolViewsFactory,
            ICellModAnimationsFactory cellModAnimationsFactory,
            IModApplyStrategy modApplyStrategy)
        {
            this._renderNode = renderNode;
            this._cellModsFactory = cellModsFactory;
            _game = game;
            _scrollStatusService = scrollStatusService;
            _communalSymbolViewsFactory = communalSymbolViewsFactory;
            _cellModAnimationsFactory = cellModAnimationsFactory;
            _modApplyStrategy = modApplyStrategy;

            _disposeTokenSource = new CancellationTokenSource();
        }
        
        public Task ApplyAsync(ICardCellView cellView, CellModModel mod, bool animated, CancellationToken token)
        {
            // The linked source combines the dispose token with the caller's token, so cancelling
            // either one cancels both tasks below.
            var mergedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(_disposeTokenSource.Token, token);
            // The idle task is always started; SetIdleAsync returns early by itself for a None mod
            // or a cell that already has a static cover.
            var animTasksTaskCollection = new List<Task> { SetIdleAsync(cellView, mod, mergedTokenSource.Token) };

            // The show animation is added only if the caller asks for it, the game is Running and
            // no scroll is in progress; for example, animated set to true during a scroll yields
            // just the idle task.
            if (animated && _game.GameState == GameState.Running && !_scrollStatusService.IsScrollRunning)
            {
                animTasksTaskCollection.Add(PlayShowModAnimationAsync(cellView, mod, mergedTokenSource.Token));
            }
            
            // Completes once the idle setup and the optional show animation have both finished.
            return Task.WhenAll(animTasksTaskCollection);
        }
        
        /// <summary>
        /// Revoking is handled entirely by the wrapped strategy, as is collecting below.
        /// </summary>
        public Task RevokeAsync(ICardCellView cellView, CellModModel mod, bool animated, CancellationToken token)
        {
            return _modApplyStrategy.RevokeAsync(cellView, mod, animated, token);
        }

        public Task CollectModAsync(ICardCellView cellView, CellModModel mod, CancellationToken token)
        {
            return _modApplyStrategy.CollectModAsync(cellView, mod, token);
        }

        /// <summary>
        /// Ends this class's show sequences first, then the inner strategy's animations.
        /// </summary>
        public void StopAllAnimations()
        {
            foreach (var activeAction in _activeActions)
            {
                activeAction.End();
            }
            
            _modApplyStrategy.StopAllAnimations();
        }

        public void Dispose()
        {
            // Cancel runs before Dispose so that linked tokens still in use see the cancellation.
            _disposeTokenSource.Cancel();
            _disposeTokenSource.Dispose();
            _activeActions.Clear();
            // This is the same render node that was handed to CreateCellAnimationAction for the
            // show animations; its Infos collection is emptied here.
            _renderNode.Infos.Clear();
            _modApplyStrategy.Dispose();
        }

        private async Task PlayShowModAnimationAsync(ICardCellView cellView, CellModModel mod, CancellationToken token)
        {
            // A cancelled view load ends the task quietly instead of faulting it, and nothing is
            // shown.
            var result = await _communalSymbolViewsFactory.CreateModShowAnimationViewAsync(token);
            if (result.IsCancelled)
            {
                return;
            }

            var view = result.Result;
            // The animation receives "sound_show" together with the cell's current layout scale
            // and visibility.
            var parameters = new ModAnimationParameters(cellView, "sound_show", cellView.LayoutScale, cellView.Visible);
            // The cell animation runs first and the show view is disposed afterwards, so the view
            // lives only as long as its animation.
            var showAnimAction = new Sequence(
                _cellModAnimationsFactory.CreateCellAnimationAction(view, mod.Type, _renderNode, parameters),
                new FuncAction(view.Dispose, true)
            );

            _activeActions.Add(showAnimAction);
            // The sequence is driven by the cell's frame pulse, and the token can stop it early.
            await showAnimAction.StartActionAsync(cellView.FramePulse, token);
        }

        private async Task SetIdleAsync(ICardCellView cellView, CellModModel mod, CancellationToken token)
        {
            // No idle view is set for a None mod or for a cell that already carries a static mod
            // cover.
            if (mod.Type == CellModType.None || cellView.StaticModCover != null)
            {
                return;
            }

            var result = await _cellModsFactory.GetIdleViewAsync(mod.Type, token);
            if (result.IsCancelled)
            {
                return;
            }
            var view = result.Result;

            // Static mods go to the static idle slot and all others to the regular slot; the view
            // starts playing only after it is placed.
            if (mod.IsStaticMode)
            {
                cellView.SetStaticModIdle(view);
            }
            else
            {
                cellView.SetModIdle(view);
            }
            
            view.Play();
        }
    }
}
