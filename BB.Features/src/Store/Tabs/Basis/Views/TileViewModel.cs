/*
 * View-model base for store tiles, reserving -1 as the id of the sticky tile.
 */
#nullable enable
using BB.Features.Infra;

namespace BB.Features.Store.Tabs.Basis.Views
{
    internal class TileViewModel : ViewModelBase
    {
        public const int StickyTileId = -1;
    }
}
