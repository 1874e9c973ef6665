/*
 * Applies a cell mod in two stages: an optional show animation from the first animator factory
 * that yields one, then the mod's idle view placed on the cell. Revoke, collect and stop requests
 * also go to a wrapped strategy. Keys of revoked mods let an idle view that finishes loading after
 * its mod was revoked be dropped instead of shown. Dispose cancels a token linked into every
 * apply, so pending work stops before the shared render node and wrapped strategy are torn down.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Nodes;
using BB.Bingo.Common.Views;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;
using BB.Bingo.RoomBasis.BingoCards.Common.Services;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Monosyne;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Card
{
    internal class MinionsModApplyStrategy : IMinionsModApplyStrategy
    {
        /// <summary>
        /// Render node handed to each show-animator factory; its Infos are cleared on Dispose.
        /// </summary>
        private readonly ReferenceRenderNode _renderNode;
        private readonly ICellModsViewFactory _cellModsFactory;
        private readonly IModApplyStrategy _modApplyStrategy;
        private readonly Game _game;
        private readonly IScrollStatusService _scrollStatusService;
        private readonly IEnumerable<ICellShowModAnimatorFactory> _modShowAnimationFactories;

        /// <summary>
        /// Cancelled in Dispose and linked into every ApplyAsync token, so applies still in flight
        /// stop when the strategy is torn down.
        /// </summary>
        private readonly CancellationTokenSource _disposeTokenSource;
        /// <summary>
        /// Actions started by show animations, kept so StopAllAnimations can end them; the list is
        /// emptied only on Dispose.
        /// </summary>
        private readonly List<AbstractAction> _activeActions = new List<AbstractAction>();
        /// <summary>
        /// Keys of revoked mods waiting for a matching SetIdleAsync. A key is removed only when
        /// that call finds it, so a revoke with no pending idle load stays recorded until a later
        /// idle load for the same type and index.
        /// </summary>
        private readonly List<string> _revokedModKeys = new List<string>();

        public MinionsModApplyStrategy(ReferenceRenderNode renderNode,
            ICellModsViewFactory cellModsFactory,
            IModApplyStrategy modApplyStrategy,
            Game game, IScrollStatusService scrollStatusService,
            IEnumerable<ICellShowModAnimatorFactory> modShowAnimationFactories)
        {
            _renderNode = renderNode;
            _cellModsFactory = cellModsFactory;
            _modApplyStrategy = modApplyStrategy;
            _game = game;
            _scrollStatusService = scrollStatusService;
            _modShowAnimationFactories = modShowAnimationFactories;

            _disposeTokenSource = new CancellationTokenSource();
        }

        public async Task ApplyAsync(ICardCellView cellView, CellModModel mod,
            bool animated, CancellationToken token)
        {
            var cancellationToken = CancellationTokenSource.CreateLinkedTokenSource(_disposeTokenSource.Token, token);
            // The show animation runs only when requested, the game is in Play and the card is not
            // scrolling; otherwise the idle view is set straight away.
            if (animated && _game.GameState == GameState.Play && !_scrollStatusService.IsScrollRunning)
            {
                await PlayShowModAnimationAsync(cellView, mod, cancellationToken.Token);
                // A cancelled animation returns here, so the cell gets no idle view.
                if (cancellationToken.IsCancellationRequested) return;
            }

            await SetIdleAsync(cellView, mod, cancellationToken.Token);
        }

        public Task RevokeAsync(ICardCellView cellView, CellModModel mod, bool animated, CancellationToken token)
        {
            // Recorded before delegating so that an idle view still loading for this mod is
            // discarded when it arrives.
            var modKey = CreateModKey(mod);
            _revokedModKeys.Add(modKey);
            return _modApplyStrategy.RevokeAsync(cellView, mod, animated, token);
        }

        public Task CollectModAsync(ICardCellView cellView, CellModModel mod, CancellationToken token)
        {
            return _modApplyStrategy.CollectModAsync(cellView, mod, token);
        }

        public void StopAllAnimations()
        {
            foreach (AbstractAction action in _activeActions)
            {
                action.End();
            }

            _modApplyStrategy.StopAllAnimations();
        }

        public void Dispose()
        {
            _disposeTokenSource.Cancel();
            _disposeTokenSource.Dispose();   
            _activeActions.Clear();
            _renderNode.Infos.Clear();
            _revokedModKeys.Clear();
            _modApplyStrategy.Dispose();
        }

        private async Task PlayShowModAnimationAsync(ICardCellView cellView, CellModModel mod, CancellationToken token)
        {
            // Factories are asked in order, and the first completed result supplies the only
            // animation played. Cancellation between factories ends the search, and if no factory
            // completes, nothing is played.
            foreach (ICellShowModAnimatorFactory factory in _modShowAnimationFactories)
            {
                OperationResult<AbstractAction> result = await factory.CreateAsync(cellView, mod, _renderNode, token);
                if (token.IsCancellationRequested) return;

                if (result.IsCompleted)
                {
                    AbstractAction action = result.Result;
                    _activeActions.Add(action);
                    await action.StartActionAsync(cellView.FramePulse, token);
                    return;
                }
            }
        }

        private async Task SetIdleAsync(ICardCellView cellView, CellModModel mod, CancellationToken token)
        {
            // Common mods get no idle view, and neither does a cell that already has a static mod
            // cover.
            if (mod.Type == CellModType.Common || cellView.StaticModCover != null) return;

            OperationResult<IPlayableContentView> result = await _cellModsFactory.GetIdleViewAsync(mod.Type, token);
            // On cancellation, a view that did load is disposed, since it will never be attached
            // to the cell.
            if (result.IsCancelled || token.IsCancellationRequested)
            {
                result.DisposeIfCompleted();
                return;
            }

            IPlayableContentView modView = result.Result;
            string modKey = CreateModKey(mod);
            // The mod was revoked while its view loaded: drop the view and consume the key so a
            // later apply of the same mod is shown.
            if (_revokedModKeys.Contains(modKey))
            {
                modView.Dispose();
                _revokedModKeys.Remove(modKey);
                return;
            }

            if (mod.IsStaticMode)
            {
                cellView.SetStaticModIdle(modView);
            }
            else
            {
                cellView.SetModIdle(modView);
            }

            modView.Play();
        }

        private static string CreateModKey(CellModModel mod)
        {
            // Type name followed by the index; for example, a mod at index 7 gives its type name
            // with "7" appended.
            return $"{mod.Type}{mod.Index}";
        }
    }
}
