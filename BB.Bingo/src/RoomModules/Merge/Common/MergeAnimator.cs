/*
 * Plays the merge animations on a bingo card and on its optional preview card. ShowItemsAsync
 * reveals newly found items after each square's mod animation ends, and marks them on the status
 * panel. ShowMergeItemsAsync then replays merge steps in order. For each step it waits until every
 * involved view shows the expected type, then flies all but the last item into the last one. That
 * item is upgraded to the step's result, or, when a step has no result, every item flies to the
 * configured final cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.Merge.Card.Views;
using BB.Bingo.RoomModules.Merge.Common.Models;
using BB.Bingo.RoomModules.Merge.PreviewCards.Views;
using BB.Utils;
using Core.Utils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Merge.Common
{
    internal class MergeAnimator : IMergeAnimator
    {
        /// <summary>
        /// Fly durations and the final cell index are read from the shared merge config; a new fly
        /// view is created by _mergeViewsFactory for every flight.
        /// </summary>
        private readonly IMergeInfoProvider _mergeInfoProvider;
        private readonly IMergeViewsFactory _mergeViewsFactory;
        private readonly IItemFlyAnimator _itemFlyAnimator;

        public MergeAnimator(IMergeInfoProvider mergeInfoProvider, IMergeViewsFactory mergeViewsFactory, IItemFlyAnimator itemFlyAnimator)
        {
            _mergeInfoProvider = mergeInfoProvider;
            _mergeViewsFactory = mergeViewsFactory;
            _itemFlyAnimator = itemFlyAnimator;
        }

        /// <summary>
        /// Items and views are paired by position, so items needs at least as many entries as
        /// views; all reveals run concurrently.
        /// </summary>
        public Task ShowItemsAsync(MergeItemModel[] items, MergePanelConfigModel configModel, IBingoCard bingoCard, IMergeItemView[] views, IMergePreviewCardView previewCardView, CancellationToken token)
        {
            return Task.WhenAll(views.Select((view, i) => ShowItemAsync(configModel, bingoCard, items[i], view, previewCardView, token)));
        }

        /// <summary>
        /// Steps run strictly one after another, and itemViews, keyed by square id, must hold a
        /// view for every item of every step.
        /// </summary>
        public async Task ShowMergeItemsAsync(MergeActionItemModel[] steps, MergePanelConfigModel configModel, IMergeCardView cardView, IDictionary<int, IMergeItemView> itemViews, IMergePreviewCardView previewCardView, CancellationToken token)
        {
            foreach (MergeActionItemModel step in steps)
            {
                // The last item of a step receives the upgrade and every earlier item flies into
                // it: for a step [A, B, C], A and B fly and C is improved.
                MergeItemModel[] flyingItems = step.Items.Take(step.Items.Count - 1).ToArray();
                Dictionary<int, IMergeItemView> flyingViews = flyingItems.ToDictionary(kvp => kvp.SquareId, item => itemViews[item.SquareId]);
                IMergeItemView improvedView = itemViews[step.Items.Last().SquareId];

                // Views may still be revealing or upgrading from an earlier step, so the merge
                // waits until each one shows the type its model expects.
                await Task.WhenAll(step.Items.Select(item => WaitAnimationFoundedItemAsync(item, itemViews[item.SquareId], token)));
                // Returning here skips lighting tiles and all flights for this and later steps.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // Closes over the current step, so the panel update uses this step's result when
                // the flow reaches it.
                void OnUpdateItem() => UpdatePanel(cardView, previewCardView, configModel, step);

                step.Items.ForEach(item => cardView.Tiles[item.SquareId].ShowLightTile());
                if (step.ResultItem != null)
                {
                    // For example, MergeThirdLevel gives type index 3, which drives both the
                    // preview card and the upgraded item view.
                    int typeIndex = MergeConstants.MergeModifierMapping[step.ResultItem.Modifier];
                    await new Flow(token, "ShowMergeItem")
                        .WithVoid(() => previewCardView?.ShowUpdateItem(typeIndex))
                        .WithTasks(() => flyingItems.Select(item => ShowFlyItemAsync(item, flyingViews[item.SquareId], improvedView, cardView, token)))
                        .WithVoid(() => flyingItems.ForEach(item => UpdatePreviewCards(previewCardView, step.ResultItem, item.SquareId)), previewCardView != null)
                        .WithVoid(() => OnUpdateItem())
                        .WithTask(() => improvedView.ShowUpgradeItemAsync(typeIndex, token))
                        .Run();
                }
                else
                {
                    // A step without a result item is the final merge: every item flies to the
                    // cell at the configured final position index instead of into a neighbour.
                    AbstractButtonNode finalPosition = cardView.CellsViews[_mergeInfoProvider.Config.FinalPositionIndex].Button;
                    // Jokers are skipped so the row matches the level being merged; First requires
                    // at least one non-joker flying item.
                    int finalItemIndex = configModel.PanelItems.IndexOf(pi => pi.Modifier == flyingItems.First(f => f.Modifier != BingoModifiers.MergeJoker).Modifier);
                    await new Flow(token, "ShowFinalMergeItem")
                        .WithVoid(() => previewCardView.ShowFinalUpdateItem(), previewCardView != null)
                        .WithTasks(() => new[] {Task.WhenAll(flyingViews.Values.Select(v => v.ShowFinalFlightItemAsync(finalPosition, token))), improvedView.ShowFinalFlightItemAsync(finalPosition, token)})
                        .WithVoid(() => flyingViews.ForEach(v => v.Value.HideItem()))
                        .WithVoid(() => cardView.CardPanelComponent.ItemComponents[finalItemIndex].HideMergedIcons())
                        .WithVoid(() => previewCardView.CardPanelComponent.ItemComponents[finalItemIndex].HideMergedIcons(), previewCardView != null)
                        .WithTask(() => improvedView.ShowFinalUpgradeItemAsync(token))
                        .Run();
                }
                
                // Flown items are detached from the scene once their step ends, but they stay in
                // itemViews; the improved view stays attached.
                flyingViews.Values.ForEach(v => ((IContentView) v).RemoveFromParent());

                if (token.IsCancellationRequested)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Nothing is revealed until the card's own mod animation on this square finishes. If the
        /// token is cancelled while waiting, the panel and item view are left untouched.
        /// </summary>
        private static async Task ShowItemAsync(MergePanelConfigModel configModel, IBingoCard bingoCard, MergeItemModel item, IMergeItemView itemView, IMergePreviewCardView previewCardView, CancellationToken token)
        {
            await MergeUtils.WaitModAnimationAsync(bingoCard, item.SquareId, token);
            if (!token.IsCancellationRequested)
            {
                int itemIndex = configModel.PanelItems.IndexOf(pi => pi.Modifier == item.Modifier);
                ((IMergeCardView) bingoCard.View).CardPanelComponent.ItemComponents[itemIndex].ShowMergedIcon();
                int typeIndex = MergeConstants.MergeModifierMapping[item.Modifier];
                if (previewCardView != null)
                {
                    previewCardView.CardPanelComponent.ItemComponents[itemIndex].ShowMergedIcon();
                    previewCardView.ShowItem(item.SquareId, typeIndex);
                }
                await itemView.SetAndShowItemAsync(typeIndex, token);
            }
        }

        /// <summary>
        /// Relies on panel rows being ordered by level: the result's row gains its icon and the row
        /// before it, the consumed level, loses its icons. A result at row 1 clears row 0.
        /// </summary>
        private static void UpdatePanel(IMergeCardView cardView, IMergePreviewCardView previewCardView, MergePanelConfigModel configModel, MergeActionItemModel step)
        {
            int itemIndex = configModel.PanelItems.IndexOf(pi => pi.Modifier == step.ResultItem.Modifier);
            cardView.CardPanelComponent.ItemComponents[itemIndex].ShowMergedIcon();
            cardView.CardPanelComponent.ItemComponents[itemIndex - 1].HideMergedIcons();
            if (previewCardView != null)
            {
                previewCardView.CardPanelComponent.ItemComponents[itemIndex].ShowMergedIcon();
                previewCardView.CardPanelComponent.ItemComponents[itemIndex - 1].HideMergedIcons();
            }
        }

        /// <summary>
        /// Divides the straight-line distance between the nodes by the dauber height of the first
        /// cell and rounds: a distance of 240 with height 80 gives 3 cells.
        /// </summary>
        private static int GetCellCount(AbstractNode startNode, AbstractNode finishNode, IMergeCardView cardView)
        {
            return (int) Math.Round(Monosyne.Vector2D.Distance(startNode.TransformModel.Position, finishNode.TransformModel.Position) / cardView.CellsViews.First().DauberSize.Height);
        }

        /// <summary>
        /// The result square takes the upgraded type on the preview card, and the square the item
        /// flew from is cleared.
        /// </summary>
        private static void UpdatePreviewCards(IMergePreviewCardView previewCardView, MergeItemModel resultItem, int flyingItemSquareId)
        {
            previewCardView.ShowItem(resultItem.SquareId, MergeConstants.MergeModifierMapping[resultItem.Modifier]);
            previewCardView.HideItem(flyingItemSquareId);
        }

        /// <summary>
        /// Completes only once the view is shown and its TypeIndex equals the mapped type; a
        /// cancellation during the ItemShown wait skips the type check.
        /// </summary>
        private static async Task WaitAnimationFoundedItemAsync(MergeItemModel item, IMergeItemView itemView, CancellationToken token)
        {
            if (!itemView.IsItemShown)
            {
                await TaskUtils.FromEventSafe(a => itemView.ItemShown += a, a => itemView.ItemShown -= a, token);
            }

            int neededType = MergeConstants.MergeModifierMapping[item.Modifier];
            if (!token.IsCancellationRequested && itemView.TypeIndex != neededType)
            {
                await WaitUpdatedItemAsync(itemView, neededType, token);
            }
        }

        /// <summary>
        /// The cell count selects both the fly view variant and its duration: three cells reads
        /// MergeItemsFlyDurations[2].
        /// </summary>
        private async Task ShowFlyItemAsync(MergeItemModel item, IMergeItemView startView, IMergeItemView finishView, IMergeCardView cardView, CancellationToken token)
        {
            int cellCount = GetCellCount(((IContentView) startView).Content, ((IContentView) finishView).Content, cardView);
            var itemViewResult = await _mergeViewsFactory.CreateFlyItemViewAsync(cellCount, MergeConstants.MergeModifierMapping[item.Modifier], token);
            // A view already produced by a cancelled creation is disposed before returning.
            if (itemViewResult.IsCancelled || token.IsCancellationRequested)
            {
                itemViewResult.DisposeIfCompleted();
                return;
            }
            
            // The using block disposes the flying view when the animation completes or throws.
            using (IModFlyAnimView itemView = itemViewResult.Result)
            {
                // World positions are used because the flight plays under OverNumPlaceholder, not
                // under either item's parent. The start item hides only when FlightStarted fires.
                var parameters = new ItemFlyAnimationParameters(((IContentView)startView).Content.TransformModel.WorldTransform.Position, ((IContentView)finishView).Content.TransformModel.WorldTransform.Position, _mergeInfoProvider.Config.MergeItemsFlyDurations[cellCount - 1]);
                ((IMergeFlyItemView) itemView).FlightStarted += startView.HideItem;
                await _itemFlyAnimator.PlayFlyAnimationAsync(cardView.OverNumPlaceholder, itemView, parameters, token);
            }
        }

        /// <summary>
        /// Recurses once per ItemUpdated event until the view reaches neededType or the token is
        /// cancelled; updates to other types are ignored.
        /// </summary>
        private static async Task WaitUpdatedItemAsync(IMergeItemView itemView, int neededType, CancellationToken token)
        {
            await TaskUtils.FromEventSafe(a => itemView.ItemUpdated += a, a => itemView.ItemUpdated -= a, token);
            if (!token.IsCancellationRequested && itemView.TypeIndex != neededType)
            {
                await WaitUpdatedItemAsync(itemView, neededType, token);
            }
        }
    }
}
