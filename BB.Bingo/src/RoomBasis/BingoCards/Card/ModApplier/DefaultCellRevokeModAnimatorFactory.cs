/*
 * Default-priority factory for the animation played when a modifier is taken off a cell. It first
 * fetches the modifier's hide view asynchronously, then wraps the shared cell animation in a
 * sequence that disposes that view as its last step. If cancellation happens at either stage, it
 * returns an empty OperationResult with no action, and a view that was already obtained is
 * disposed first.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Nodes;
using BB.Bingo.Common.Views;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using Core;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.Bingo.RoomBasis.BingoCards.Card.ModApplier
{
    internal class DefaultCellRevokeModAnimatorFactory : ICellRevokeModAnimatorFactory
    {
        private readonly ICellModsViewFactory _cellModsFactory;
        private readonly ICellModAnimationsFactory _cellModAnimationsFactory;

        public DefaultCellRevokeModAnimatorFactory(
            ICellModsViewFactory cellModsFactory,
            ICellModAnimationsFactory cellModAnimationsFactory
        )
        {
            _cellModsFactory = cellModsFactory;
            _cellModAnimationsFactory = cellModAnimationsFactory;
        }

        public ModAnimatorFactoryPriority Priority => ModAnimatorFactoryPriority.Default;

        public async Task<OperationResult<AbstractAction>> CreateAsync(
            ICardCellView cellView, CellModModel mod, ReferenceRenderNode renderNode, CancellationToken token)
        {
            // When the view lookup reports cancellation, the method returns an empty result
            // without reading res.Result.
            var res = await _cellModsFactory.GetHideViewAsync(mod.Type, token);
            if (res.IsCancelled) return new OperationResult<AbstractAction>();
            var animView = res.Result;
            // The token may be cancelled after the view was created; no sequence will own the view
            // then, so it is disposed here before returning empty.
            if (token.IsCancellationRequested)
            {
                animView.Dispose();
                return new OperationResult<AbstractAction>();
            }
            
            // The "sound_hide" id and the cell's current scale and visibility select the sound and
            // how the shared factory lays out the animation.
            var parameters = new ModAnimationParameters(cellView, "sound_hide", cellView.LayoutScale, cellView.Visible);
            // Disposal runs only after the whole cell animation, including the sound-only branch
            // for a hidden cell, so the view is freed once it is done.
            return new OperationResult<AbstractAction>(
                new Sequence(
                    _cellModAnimationsFactory.CreateCellAnimationAction(animView, mod.Type, renderNode, parameters),
                    new FuncAction(animView.Dispose, true)
                )
            );
        }
    }
}
