/*
 * Moves the pin across the view from a start tile index to an end tile index. Tiles are looked up
 * in a dictionary keyed by int. The move is awaitable and cancellable.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.DiceMetaChallange.Minigame.Tiles;
using BB.Features.DiceMetaChallange.Minigame.Views;

namespace BB.Features.DiceMetaChallange.Minigame.MovingStrategies
{
    internal interface IPinMovingStrategy
    {
        Task MovePinAsync(
            IDiceMetaMiniGameView view,
            Dictionary<int, ITile> tiles,
            int startTileIndex,
            int endTileIndex,
            CancellationToken cancellationToken
        );
    }
}
