/*
 * Preview card tile, set to a mode by int, an empty mode, daubed, empty or item state.
 */
using BB.Assets.Validation;

namespace BB.Bingo.RoomModules.DynamicPattern.PreviewCards.Views
{
    internal interface IDynamicPatternPreviewCardTileComponent
    {
        [ContentUsage(IsEnabled = true)]
        void SetModeTile(int mode);

        [ContentUsage(IsEnabled = true)]
        void SetEmptyModeTile();

        [ContentUsage(IsEnabled = true)]
        void DaubTile();

        [ContentUsage(IsEnabled = true)]
        void SetEmptyTile();

        [ContentUsage(IsEnabled = true)]
        void SetItemTile();
    }
}
