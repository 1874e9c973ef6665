/*
 * Two-step presentation of a round's collection items. A ShowFlying method (cards or puzzles)
 * first puts the item views into the anim view's slots, plays the anim view, and moves the items
 * toward their targets. The matching ShowApplying method then detaches each item from its slot and
 * gives it to its card, its preview card or its card's preview widget. In every method a
 * dictionary key is a card index, and keys at or beyond the relevant list's count are skipped. For
 * cards, the item's content is blackened and wrapped in a colour node that tints it with the
 * shadow colour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.Bingo.RoomModules.ShadowCard.Cards.Views;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Graphics.Effects;
using Monosyne.Scene.V3;
using Parallel = Monosyne.Actions.Parallel;

namespace BB.Bingo.RoomModules.ShadowCard.Common
{
    /// <summary>
    /// Shows the round's collection items in the anim view (one slot for one card, the indexed
    /// slots for several), plays its animation and flies each item onto its card, or onto its
    /// preview card where the card is out of sight; then hands each item to its card and preview card.
    /// The item views are keyed by card position.
    /// </summary>
    internal class ShadowCardAnimator : IShadowCardAnimator
    {
        /// <summary>
        /// Used for every item's move; the moves run together, so the whole flight takes this long.
        /// </summary>
        private const int FlyDurationMs = 500;

        public Task ShowFlyingShadowCardsAsync(IShadowCardAnimView shadowCardAnimView, IReadOnlyList<IBingoCard> cards,
            IReadOnlyDictionary<int, ICollectionItemView> collectionItemsViews, IReadOnlyList<IPreviewCardView> previewCardViews,
            CancellationToken token)
        {
            // The title is set before the shared flight routine shows the slots.
            shadowCardAnimView.ShowCollectionCardTitle();
            // Cards fly to the under-dauber placeholder; both the single-slot and indexed-slot
            // callbacks are overloads of ShowCollectionCardsContainer.
            return ShowFlyingAsync(shadowCardAnimView, cards, collectionItemsViews, previewCardViews,
                card => card.View.UnderDauberPlaceholder,
                shadowCardAnimView.ShowCollectionCardsContainer, shadowCardAnimView.ShowCollectionCardsContainer, token);
        }

        public Task ShowFlyingShadowPuzzlesAsync(IShadowCardAnimView shadowCardAnimView, IReadOnlyList<IBingoCard> cards,
            IReadOnlyDictionary<int, ICollectionItemView> collectionItemsViews, IReadOnlyList<IPreviewCardView> previewCardViews,
            CancellationToken token)
        {
            shadowCardAnimView.ShowCollectionPuzzleTitle();
            return ShowFlyingAsync(shadowCardAnimView, cards, collectionItemsViews, previewCardViews,
                card => card.View.CollectionItemPreviewWidgetView.Target,
                shadowCardAnimView.ShowCollectionPuzzleContainer, shadowCardAnimView.ShowCollectionPuzzleContainer, token);
        }

        public Task ShowApplyingShadowCardsAsync(IReadOnlyList<IBingoCard> cards,
            IReadOnlyDictionary<int, ICollectionItemView> collectionItemsViews, Color shadowCardColor,
            Func<int, bool> newCollectionItemFunc, CancellationToken token)
        {
            // All pops start together and the returned task ends with the last one;
            // newCollectionItemFunc's answer for the card's collection id goes into each pop
            // action.
            return Task.WhenAll(collectionItemsViews.Where(p => p.Key < cards.Count).Select(p =>
            {
                IBingoCard card = cards[p.Key];
                p.Value.RemoveFromParentSafe();
                card.View.SetShadowCard(p.Value, CreateColorNode(p.Value, shadowCardColor));
                return card.View.Content.StartActionAsync(
                    card.View.GetPopAnimationAction(true, newCollectionItemFunc(card.CollectionId)),
                    card.View.Content.GetFramePulse(), token);
            }));
        }

        public Task ShowApplyingShadowCardsOnPreviewAsync(IReadOnlyList<IBingoCard> cards,
            IReadOnlyDictionary<int, ICollectionItemView> collectionItemsViews, IReadOnlyList<IPreviewCardView> previewCardViews,
            Color shadowCardColor, CancellationToken token)
        {
            // Preview cards load apart from the round's cards; without them there is nothing to apply.
            if (previewCardViews == null || collectionItemsViews == null)
                return Task.CompletedTask;

            // The preview animation is started but not awaited, so the returned task is already
            // complete.
            foreach (var pair in collectionItemsViews.Where(p => p.Key < previewCardViews.Count))
            {
                IPreviewCardView previewCardView = previewCardViews[pair.Key];
                pair.Value.RemoveFromParentSafe();
                previewCardView.SetShadowCard(pair.Value, CreateColorNode(pair.Value, shadowCardColor));
                previewCardView.ShowShadowCardAnimation();
            }

            return Task.CompletedTask;
        }

        public Task ShowApplyingShadowPuzzlesAsync(IReadOnlyList<IBingoCard> cards,
            IReadOnlyDictionary<int, ICollectionItemView> collectionItemsViews, IReadOnlyList<IPreviewCardView> previewCardViews,
            Func<int, bool> newCollectionItemFunc, CancellationToken token)
        {
            // Puzzles go into the card's preview widget without a colour node; keys beyond the
            // card count are skipped.
            foreach (var pair in collectionItemsViews.Where(p => p.Key < cards.Count))
            {
                IBingoCard card = cards[pair.Key];
                pair.Value.RemoveFromParentSafe();
                ICollectionItemPreviewWidgetView widget = card.View.CollectionItemPreviewWidgetView;
                widget.SetCollectionItemView(pair.Value);
                // The new badge is shown when newCollectionItemFunc returns false for the card's
                // collection id.
                if (!newCollectionItemFunc(card.CollectionId))
                    widget.ShowNewBadge();
                widget.Show();
                // The preview card animates only where a preview card exists at the same index.
                if (previewCardViews != null && pair.Key < previewCardViews.Count)
                    previewCardViews[pair.Key].ShowShadowCardAnimation();
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// A card out of sight (its preview card shows it) takes its item on its preview card. The
        /// items fly inside their slots and are back in place when the flight ends or is stopped,
        /// for the cards that take them next.
        /// </summary>
        private static async Task ShowFlyingAsync(IShadowCardAnimView view, IReadOnlyList<IBingoCard> cards,
            IReadOnlyDictionary<int, ICollectionItemView> collectionItemsViews, IReadOnlyList<IPreviewCardView> previewCardViews,
            Func<IBingoCard, AbstractNode> cardTarget, Action showSingle, Action<int> showAt, CancellationToken token)
        {
            // Maps each key to the holder its item was added to; only these keys take part in the
            // flight.
            var slots = new Dictionary<int, ContainerNode>();
            // With one card, only key 0 is used and showSingle runs even when there is no item for
            // it.
            if (cards.Count == 1)
            {
                if (collectionItemsViews.TryGetValue(0, out var single))
                {
                    view.CollectionHolder.AddChild(single.Content);
                    slots[0] = view.CollectionHolder;
                }
                showSingle();
            }
            else
            {
                // Items whose key has no matching holder are not shown and do not fly.
                foreach (var pair in collectionItemsViews.Where(p => p.Key < view.MultiplyCollectionHolders.Length))
                {
                    view.MultiplyCollectionHolders[pair.Key].AddChild(pair.Value.Content);
                    slots[pair.Key] = view.MultiplyCollectionHolders[pair.Key];
                    showAt(pair.Key);
                }
            }

            // One frame pulse drives both the anim view's play and the flights.
            var pulse = view.Content.GetFramePulse();
            // The anim view's play is awaited in full before any item starts to move.
            await view.Content.StartActionAsync(view.Play(), pulse, token);
            var flights = slots.Where(p => p.Key < cards.Count).Select(p =>
            {
                var item = collectionItemsViews[p.Key].Content;
                // The item goes to the preview card only when the card is hidden and a preview
                // card exists at that index. For example, with 3 cards, card 2 hidden and 3
                // previews, item 2 flies to previewCardViews[2].ShadowCardPlaceholder.
                var target = cards[p.Key].View.Visible || previewCardViews == null || p.Key >= previewCardViews.Count
                    ? cardTarget(cards[p.Key])
                    : previewCardViews[p.Key].ShadowCardPlaceholder;
                // The target's position is taken to world space through its parent and then into
                // the slot's local space, since the item moves as a child of the slot.
                var to = p.Value.CalculateWorldToLocal(target.Parent.CalculateLocalToWorld(target.TransformModel.Position));
                // From is the item's current local position; it is kept so the item can be put
                // back once the flight ends.
                return (Item: item, From: item.TransformModel.Position, To: to);
            }).ToList();
            // All moves run as one Parallel action, so a single await covers every item.
            await new Parallel(flights.Select(f => (AbstractAction)f.Item.GetMoveAction(f.From, f.To, FlyDurationMs)).ToArray())
                .StartActionAsync(pulse, token);
            // The items stay children of their slots; only their positions are reset, and
            // ShowApplying later detaches them.
            flights.ForEach(f => f.Item.TransformModel.Position = f.From);
        }

        private static ColorCorrectionNode CreateColorNode(ICollectionItemView view, Color color)
        {
            // The content is set to black so the colour offset alone gives the shadow colour.
            view.Content.TransformModel.Color = Color.Black;
            // The colour node is built for the content's Game, and its effect combines vertex
            // colour with the colour offset set just above.
            return new ColorCorrectionNode(view.Content.Game, 1)
            {
                ColorCorrectionModel = { ColorOffset = new ColorF(color) },
                RenderStates =
                {
                    Effect = view.Content.Game.RenderSupport.EffectFactory.CreateEffect(
                        VertexColor.InterfaceMask | ColorOffset.InterfaceMask)
                }
            };
        }
    }
}
