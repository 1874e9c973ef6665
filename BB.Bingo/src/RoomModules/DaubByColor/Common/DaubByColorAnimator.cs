/*
 * Plays the Daub By Color animations on a bingo card. Each effect method asks the views factory
 * for one view per cell or flight, parents the views on the card's OverNumPlaceholder layer, runs
 * all their actions at once as a Parallel on the card's frame pulse, and then disposes them. A
 * daub plays on its cell and then flies to the creature's progress node. A thrown modifier flies
 * the other way, from that node to its cell. A release plays on the modifier cells first and then
 * on the cells they affect. Tile effects are different: they use the caller's views and frame
 * pulse and are left in place.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.DaubByColor.Common.Models;
using BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views;
using BB.MonosyneExt.Utils;
using Core;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Parallel = Monosyne.Actions.Parallel;

namespace BB.Bingo.RoomModules.DaubByColor.Common
{
    /// <summary>
    /// Plays the Daub By Color effects with the views' own animations: daubs shown on their cells and
    /// flown to the creature's progress bar, the progress filling (and the creature switch it may end
    /// in), the modifiers thrown from the creature onto cells, the released modifiers and the tile
    /// effects under a charge-me tooltip's cells.
    /// </summary>
    internal class DaubByColorAnimator : IDaubByColorAnimator
    {
        /// <summary>
        /// Passed as the move duration of every flight in FlyAsync, while IncreasingTimeMs is
        /// handed to the creature's IncreaseProgressAsync.
        /// </summary>
        private const int FlyDurationMs = 500;
        private const int IncreasingTimeMs = 500;

        private readonly IDaubByColorViewsFactory _viewsFactory;

        public DaubByColorAnimator(IDaubByColorViewsFactory viewsFactory)
        {
            _viewsFactory = viewsFactory;
        }

        public async Task ShowDaubAnimAsync(int creatureTypeId, int creatureId, IReadOnlyList<DaubByColorDaubModel> daubs,
            IDaubByColorRoundSideBarView sideBarView, IBingoCard card, CancellationToken token)
        {
            // The one cell array sets the size of the view batch and supplies the positions, so
            // view i always pairs with cell i.
            var cells = daubs.Select(d => d.Cell).ToArray();
            await PlayOnCellsAsync(await _viewsFactory.CreateDaubViewsAsync(cells.Length, token), cells, card, (v, _) => v.GetDaubAnimAction(creatureTypeId), token);
            // After a cancel the flight views are never requested, so no daub flies.
            if (token.IsCancellationRequested)
            {
                return;
            }

            // The daubs then fly from their cells into the creature's progress bar.
            var target = sideBarView.GetCreature(creatureTypeId).ProgressNode;
            // Every flight starts at its own cell and ends at the same target. For 3 daubs that
            // means 3 views, 3 cell start points and 3 copies of the progress node's world
            // position.
            await FlyAsync(await _viewsFactory.CreateFlyDaubViewsAsync(cells.Length, creatureTypeId, token), card,
                cells.Select(c => CellWorldPosition(card, c)).ToArray(), cells.Select(_ => WorldPosition(target)).ToArray(), token);
        }

        public async Task ShowIncreaseProgressAsync(DaubByColorCreatureProgressModel progressModel, IDaubByColorRoundSideBarView sideBarView, CancellationToken token)
        {
            await sideBarView.GetCreature(progressModel.CreatureTypeId).IncreaseProgressAsync(progressModel.FillRate, IncreasingTimeMs, token);
            // A filled creature gives way to the next one; the side bar keys its creatures by type id.
            if (!token.IsCancellationRequested && progressModel.NextCreatureTypeId != 0)
            {
                await sideBarView.SwitchCreatureAsync(progressModel.NextCreatureTypeId, progressModel.NextCreatureId, token);
            }
        }

        public async Task ShowThrowEffectAsync(int creatureTypeId, int creatureId, IReadOnlyList<DaubByColorModifierModel> modifies,
            IDaubByColorRoundSideBarView sideBarView, IBingoCard card, int selectedModeIndex, CancellationToken token)
        {
            // The start point is worked out once and shared, so every modifier's effect leaves
            // from the creature's progress node.
            var from = WorldPosition(sideBarView.GetCreature(creatureTypeId).ProgressNode);
            await FlyAsync(await _viewsFactory.CreateFlyEffectViewsAsync(modifies, selectedModeIndex, token), card,
                modifies.Select(_ => from).ToArray(), modifies.Select(m => CellWorldPosition(card, m.ModifierCell)).ToArray(), token);
        }

        public async Task ShowReleaseEffectAsync(IReadOnlyList<DaubByColorReleasedModifierModel> releasedModifiers, IBingoCard card, CancellationToken token)
        {
            // The origin cells play first, and view i uses the daub type of releasedModifiers[i].
            await PlayOnCellsAsync(await _viewsFactory.CreateEffectAnimViewsAsync(releasedModifiers.Count, token),
                releasedModifiers.Select(r => r.ModifierCell).ToArray(), card, (v, i) => v.GetDaubAnimAction(releasedModifiers[i].DaubTypeId), token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            // Flattens every modifier's affected cells, each carrying its own daub type, and
            // treats null AffectedCells as empty. For example, modifiers with 2 cells and null
            // give 2 entries. With no entries, PlayOnCellsAsync returns without playing anything.
            var affected = releasedModifiers.SelectMany(r => (r.AffectedCells ?? new DaubByColorDaubedCellModel[0]).Select(c => (Cell: c, r.DaubTypeId))).ToArray();
            await PlayOnCellsAsync(await _viewsFactory.CreateAffectedDaubAnimViewsAsync(affected.Length, token),
                affected.Select(a => a.Cell).ToArray(), card, (v, i) => v.GetDaubAnimAction(affected[i].DaubTypeId), token);
        }

        public Task ShowTileEffectAsync(IReadOnlyList<DaubByColorDaubedCellModel> cells, IReadOnlyList<IDaubByColorTileEffectAnimView> tileEffectAnimViews,
            IReadOnlyList<IBingoCard> cards, int creatureTypeId, IFramePulse framePulse, CancellationToken token)
        {
            // The effects stay on their tiles; the side bar removes them when the tooltip goes.
            var actions = cells.Select((cell, i) =>
            {
                // Each cell's card id must match one of the given cards, because First throws when
                // none matches.
                var card = cards.First(c => c.Id == cell.CardId);
                // tileEffectAnimViews is paired by index with cells, so it needs at least as many
                // views as there are cells.
                Place(tileEffectAnimViews[i], card, cell);
                return tileEffectAnimViews[i].GetDaubAnimAction(creatureTypeId);
            }).ToArray();
            // The caller's frame pulse drives this animation rather than a card's, since the cells
            // may lie on several cards.
            return new Parallel(actions).StartActionAsync(framePulse, token);
        }

        /// <summary>
        /// One view a cell, placed over the cell on the card, plays its animation; all views are
        /// disposed when they are done or cancelled.
        /// </summary>
        private static async Task PlayOnCellsAsync(IOperationResult<IDaubByColorDaubAnimView[]> operation, IReadOnlyList<DaubByColorDaubedCellModel> cells,
            IBingoCard card, System.Func<IDaubByColorDaubAnimView, int, AbstractAction> action, CancellationToken token)
        {
            // Returning here leaves Result untouched when the load was cancelled, and also when
            // there are no cells, so nothing is placed or disposed.
            if (operation.IsCancelled || cells.Count == 0)
            {
                return;
            }

            var views = operation.Result;
            var actions = cells.Select((cell, i) =>
            {
                Place(views[i], card, cell);
                return action(views[i], i);
            }).ToArray();
            await new Parallel(actions).StartActionAsync(card.View.FramePulse, token);
            foreach (var view in views)
            {
                view.RemoveFromParent(ComponentRemoveMode.Dispose);
            }
        }

        /// <summary>
        /// Each item flies over the card from its start to its end point and is disposed when it lands.
        /// </summary>
        private static async Task FlyAsync<TView>(IOperationResult<TView[]> operation, IBingoCard card,
            IReadOnlyList<Vector2D> from, IReadOnlyList<Vector2D> to, CancellationToken token) where TView : IDaubByColorFlyItemView
        {
            if (operation.IsCancelled)
            {
                return;
            }

            var views = operation.Result;
            // The start and end points come in as world positions and are converted to this
            // layer's local space, which is the same layer Place uses.
            var layer = card.View.OverNumPlaceholder;
            var actions = views.Select((view, i) =>
            {
                layer.AddChild(view);
                // Each view's default action runs alongside the move of its Content, so the item
                // animates while it travels.
                return (AbstractAction)new Parallel(view.GetDefaultAction(),
                    view.Content.GetMoveAction(layer.CalculateWorldToLocal(from[i]), layer.CalculateWorldToLocal(to[i]), FlyDurationMs));
            }).ToArray();
            await new Parallel(actions).StartActionAsync(card.View.FramePulse, token);
            foreach (var view in views)
            {
                view.RemoveFromParent(ComponentRemoveMode.Dispose);
            }
        }

        /// <summary>
        /// Only daub-anim and tile-effect views get a position. Any other view is still added to
        /// the layer, at whatever position it already had.
        /// </summary>
        private static void Place(IContentView view, IBingoCard card, DaubByColorDaubedCellModel cell)
        {
            var layer = card.View.OverNumPlaceholder;
            var position = layer.CalculateWorldToLocal(CellWorldPosition(card, cell));
            switch (view)
            {
                case IDaubByColorDaubAnimView daubView: daubView.SetPosition(position); break;
                case IDaubByColorTileEffectAnimView tileView: tileView.SetPosition(position); break;
            }
            layer.AddChild(view);
        }

        /// <summary>
        /// SquareId indexes the card's CellsViews directly, and the cell's CardId is not checked
        /// against the card passed in.
        /// </summary>
        private static Vector2D CellWorldPosition(IBingoCard card, DaubByColorDaubedCellModel cell) =>
            card.View.CellsViews[cell.SquareId].WorldPosition;

        /// <summary>
        /// A node's position is local to its parent, so the parent converts it, which means the
        /// node must have a parent.
        /// </summary>
        private static Vector2D WorldPosition(AbstractNode node) =>
            node.Parent.CalculateLocalToWorld(node.TransformModel.Position);
    }
}
