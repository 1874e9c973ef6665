/*
 * Content view for a single preview card, holding a dauber size, a shadow card placeholder and a
 * map of cell components keyed by int. Callers set its background, shadow card and cells, and
 * trigger the good, bad and late bingo displays and the animations.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Features.Inventory.CollectionItems.Views;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views
{
    internal interface IPreviewCardView : IContentView, IDisposableOwner
    {
        event Action ShadowCardWasSet;

        Size DauberSize { get; }

        RenderStatesNode ShadowCardPlaceholder { get; }

        /// <summary>
        /// Exposed as a mutable Dictionary, so any holder of the view can add or remove cells.
        /// </summary>
        Dictionary<int, IPreviewCardCellComponent> PreviewCardCell { get; }

        void SetBackground(IContentView backgroundView);

        void SetShadowCard(ICollectionItemView collectionItemView, ColorCorrectionNode colorCorrectionNode);

        void SetupPreviewCardCells(IReadOnlyCollection<ICardCell> cells);

        void ShowGoodBingo();

        void ShowBadBingo();

        void ShowLateBingo();
        
        void HideBadBingo();

        void StopAllAnimations();

        void ShowShadowCardAnimation();
    }
}
