/*
 * Extends the preview card view with a panel component and tile-indexed calls. These set cells,
 * daub a tile, show or hide an item, and show update steps.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using BB.Bingo.RoomModules.Merge.Card.Views;

namespace BB.Bingo.RoomModules.Merge.PreviewCards.Views
{
    internal interface IMergePreviewCardView : IPreviewCardView
    {
        IMergeCardPanelComponent CardPanelComponent { get; }
        
        void SetupCells(IReadOnlyCollection<ICardCell> cells);
        
        void DaubTile(int tileIndex);
        
        /// <summary>
        /// Takes both a tile index and an item id, so one call places a given item on a given tile.
        /// </summary>
        void ShowItem(int tileIndex, int itemId);
        
        void HideItem(int tileIndex);
        
        /// <summary>
        /// Update steps are addressed by type index rather than by tile.
        /// </summary>
        void ShowUpdateItem(int typeIndex);
        
        void ShowFinalUpdateItem();
    }
}
