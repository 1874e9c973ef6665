using BB.Bingo.RoomModules.Pyramid.MiniGame;
using BB.Bingo.RoomModules.Pyramid.MiniGame.Views;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Pyramid.MiniGame.SelectorAnimations
{
    /// <summary>
    /// Стратегия анимации выбора плитки: обеспечивает основную логику, независимую от систем контента.
    /// </summary>
    internal interface IPyramidSelectorAnimationStrategy
    {
        /// <summary>
        /// Strategy that runs the selection over a looped iterator of tiles and settles on
        /// targetTile. It has no cancellation token, so stopping early is left to the caller.
        /// </summary>
        Task SelectAsync(PyramidLoopedIterator<IPyramidTileComponent> tilesIterator,
            IPyramidTileComponent targetTile);
    }
}
