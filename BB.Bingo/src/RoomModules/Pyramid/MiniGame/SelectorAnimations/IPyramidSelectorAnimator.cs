using BB.Bingo.RoomModules.Pyramid.MiniGame;
using BB.Bingo.RoomModules.Pyramid.MiniGame.Views;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Pyramid.MiniGame.SelectorAnimations
{
    /// <summary>
    /// Plays the tile-selection animation on one pyramid floor. The tile list must follow load
    /// order, because targetTileIndex indexes into that same list. The highlight sound format is
    /// passed through for the selector highlight.
    /// </summary>
    internal interface IPyramidSelectorAnimator
    {
        /// <summary>
        /// Запускает анимацию выбора плитки согласно настройке.
        /// </summary>
        /// <param name="tiles">Плитки этажа согласно порядку загрузки.</param>
        /// <param name="targetTileIndex">Целевая плитка.</param>
        /// <param name="cancellationToken">Токен отмены.</param>
        Task SelectTileAsync(IReadOnlyList<IPyramidTileComponent> tiles, int targetTileIndex, string highlightSoundFormat, CancellationToken cancellationToken);
    }
}
