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
using Monosyne.Graphics.Effects;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ShadowCard.Common
{
    /// <summary>
    /// Shows the round's collection items in the anim view (one slot for one card, the indexed
    /// slots for several), plays its animation, then hands each item to its card and preview card.
    /// The item views are keyed by card position.
    /// </summary>
    internal class ShadowCardAnimator : IShadowCardAnimator
    {
        public Task ShowFlyingShadowCardsAsync(IShadowCardAnimView shadowCardAnimView, IReadOnlyList<IBingoCard> cards,
            IReadOnlyDictionary<int, ICollectionItemView> collectionItemsViews, IReadOnlyList<IPreviewCardView> previewCardViews,
            CancellationToken token)
        {
            shadowCardAnimView.ShowCollectionCardTitle();
            return ShowFlyingAsync(shadowCardAnimView, cards, collectionItemsViews,
                shadowCardAnimView.ShowCollectionCardsContainer, shadowCardAnimView.ShowCollectionCardsContainer, token);
        }

        public Task ShowFlyingShadowPuzzlesAsync(IShadowCardAnimView shadowCardAnimView, IReadOnlyList<IBingoCard> cards,
            IReadOnlyDictionary<int, ICollectionItemView> collectionItemsViews, IReadOnlyList<IPreviewCardView> previewCardViews,
            CancellationToken token)
        {
            shadowCardAnimView.ShowCollectionPuzzleTitle();
            return ShowFlyingAsync(shadowCardAnimView, cards, collectionItemsViews,
                shadowCardAnimView.ShowCollectionPuzzleContainer, shadowCardAnimView.ShowCollectionPuzzleContainer, token);
        }

        public Task ShowApplyingShadowCardsAsync(IReadOnlyList<IBingoCard> cards,
            IReadOnlyDictionary<int, ICollectionItemView> collectionItemsViews, Color shadowCardColor,
            Func<int, bool> newCollectionItemFunc, CancellationToken token)
        {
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
            foreach (var pair in collectionItemsViews.Where(p => p.Key < cards.Count))
            {
                IBingoCard card = cards[pair.Key];
                pair.Value.RemoveFromParentSafe();
                ICollectionItemPreviewWidgetView widget = card.View.CollectionItemPreviewWidgetView;
                widget.SetCollectionItemView(pair.Value);
                if (!newCollectionItemFunc(card.CollectionId))
                    widget.ShowNewBadge();
                widget.Show();
            }

            return Task.CompletedTask;
        }

        private static Task ShowFlyingAsync(IShadowCardAnimView view, IReadOnlyList<IBingoCard> cards,
            IReadOnlyDictionary<int, ICollectionItemView> collectionItemsViews, Action showSingle, Action<int> showAt,
            CancellationToken token)
        {
            if (cards.Count == 1)
            {
                if (collectionItemsViews.TryGetValue(0, out var single))
                    view.CollectionHolder.AddChild(single.Content);
                showSingle();
            }
            else
            {
                foreach (var pair in collectionItemsViews.Where(p => p.Key < view.MultiplyCollectionHolders.Length))
                {
                    view.MultiplyCollectionHolders[pair.Key].AddChild(pair.Value.Content);
                    showAt(pair.Key);
                }
            }

            return view.Content.StartActionAsync(view.Play(), view.Content.GetFramePulse(), token);
        }

        private static ColorCorrectionNode CreateColorNode(ICollectionItemView view, Color color)
        {
            // The content is set to black so the colour offset alone gives the shadow colour.
            view.Content.TransformModel.Color = Color.Black;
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
