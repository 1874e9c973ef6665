/*
 * Behaviour of one board tile. It holds a settable DiceTileModel and gets async hooks for a dice
 * throw, being shown, the pin stepping on it, movement starting and ending between two indices,
 * and the pin jumping in. TryGetMovingStrategy lets a tile optionally provide its own
 * IPinMovingStrategy through a Try pattern.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.DiceMetaChallange.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.MovingStrategies;

namespace BB.Features.DiceMetaChallange.Minigame.Tiles
{
    internal interface ITile
    {
        DiceTileModel TileModel { get; set; }
        
        Task OnDiceThrownAsync(DiceMetaMinigameModel minigameModel, CancellationToken cancellationToken);
        Task OnShowAsync(CancellationToken cancellationToken);
        Task OnPinSteppedAsync(DiceMetaMinigameModel minigameModel, CancellationToken cancellationToken);
        bool TryGetMovingStrategy(out IPinMovingStrategy strategy);
        Task OnStartMovingAsync(int indexFrom, int indexTo, CancellationToken cancellationToken);
        Task OnEndMovingAsync(int indexFrom, int indexTo, CancellationToken cancellationToken);
        Task OnPinJumpedInAsync(CancellationToken cancellationToken);
    }
}
