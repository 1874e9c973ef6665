/*
 * Asynchronously builds an interval action that highlights one tile of the minigame view, chosen
 * by tile number. The stop token can abort the build.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.DiceMetaChallange.Minigame.Views;
using JetBrains.Annotations;
using Monosyne.Actions.Interval;

namespace BB.Features.DiceMetaChallange.Minigame.Animations
{
    internal interface ITilesAnimator
    {
        Task<AbstractIntervalAction> GetHighlightTileActionAsync(
            [NotNull] IDiceMetaMiniGameView metaMiniGameView,
            int tileNumber,
            CancellationToken stopToken
        );
    }
}
