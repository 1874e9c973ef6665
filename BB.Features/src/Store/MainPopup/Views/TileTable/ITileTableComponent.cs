using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Store.MainPopup.Views.TileTable
{
    /// <summary>
    /// Provides component which shows table of tiles or list of blockers of tiles
    /// </summary>
    internal interface ITileTableComponent : IDisposable
    {
        /// <summary>
        /// Moves to the tile at the index at once, while ScrollTo moves to it with a scroll.
        /// </summary>
        void SetTo(int index);
        void ScrollTo(int index);
        /// <summary>
        /// Plays the entry animation that starts from the tile at the index.
        /// </summary>
        Task StartInitialAnimationAsync(int index, CancellationToken token);
        /// <summary>
        /// Takes a tile id, unlike SetTo and ScrollTo, which take a position index.
        /// </summary>
        bool IsFirstVisibleTile(int tileId);

        /// <summary>
        /// Hides the tile with the id given; the token cancels the hide.
        /// </summary>
        Task HideTileAsync(int tileId, CancellationToken token);
    }
}
