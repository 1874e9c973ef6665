/*
 * Preview card view for dynamic patterns: it sets up from the card's cells, builds an extra zone
 * with an item count and shows one of its modes by index. It also sets each tile's mode, empty
 * mode, daub or item state by tile index. The per-tile calls mirror
 * IDynamicPatternPreviewCardTileComponent, except SetEmptyTile.
 */
using System.Collections.Generic;
using BB.Assets.Validation;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;

namespace BB.Bingo.RoomModules.DynamicPattern.PreviewCards.Views
{
    internal interface IDynamicPatternPreviewCardView : IPreviewCardView
    {
        [ContentUsage(IsEnabled = true)]
        void SetupCells(IReadOnlyCollection<ICardCell> cells);

        [ContentUsage(IsEnabled = true)]
        void SetExtraZone(int itemCount);

        [ContentUsage(IsEnabled = true)]
        void ShowExtraZoneMode(int index);

        [ContentUsage(IsEnabled = true)]
        void SetModeTile(int tileIndex, int mode);

        [ContentUsage(IsEnabled = true)]
        void SetEmptyModeTile(int tileIndex);

        [ContentUsage(IsEnabled = true)]
        void DaubTile(int tileIndex);

        [ContentUsage(IsEnabled = true)]
        void SetItemTile(int tileIndex);
    }
}
