/*
 * Preview card contract that sets up a panel for an item count, picks its items mode, shows one
 * panel item and daubs a tile, both by index.
 */
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;

namespace BB.Bingo.RoomModules.HiddenItems.PreviewCards.Views
{
    internal interface IHiddenItemsPreviewCardView : IPreviewCardView
    {
        void SetCardPanel(int itemCount);

        void SetPanelItemsMode(int modeIndex);

        void ShowCardPanelItem(int index);

        void DaubTile(int tileIndex);
    }
}
