/*
 * Base for board tiles. It holds a tile model, and every hook is a no-op that completes at once.
 * Subclasses override only the hooks they need: dice thrown, shown, pin stepped, moving start and
 * end, and pin jumped in. TryGetMovingStrategy reports no strategy by default, so a tile supplies
 * one only by overriding it.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.DiceMetaChallange.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.MovingStrategies;

namespace BB.Features.DiceMetaChallange.Minigame.Tiles
{
    internal class TileBase : ITile
    {
        /// <summary>
        /// Settable, so a tile's data can be replaced after construction.
        /// </summary>
        public DiceTileModel TileModel { get; set; }

        /// <summary>
        /// Protected, so tiles are created only through subclasses.
        /// </summary>
        protected TileBase(DiceTileModel tileModel)
        {
            TileModel = tileModel;
        }

        public virtual Task OnDiceThrownAsync(DiceMetaMinigameModel minigameModel, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public virtual Task OnShowAsync(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public virtual Task OnPinSteppedAsync(DiceMetaMinigameModel minigameModel, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public virtual bool TryGetMovingStrategy(out IPinMovingStrategy strategy)
        {
            strategy = null;
            return false;
        }

        public virtual Task OnStartMovingAsync(int indexFrom, int indexTo, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public virtual Task OnEndMovingAsync(int indexFrom, int indexTo, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }

        public virtual Task OnPinJumpedInAsync(CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }
    }
}
