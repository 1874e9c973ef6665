/*
 * Plays the starting postcards animation on a given slots arena view, awaitable and taking a
 * cancellation token.
 */
namespace BB.Features.Facelift.SlotsArena.Common
{
    using BB.Features.Facelift.SlotsArena.Views;
    using System.Threading;
    using System.Threading.Tasks;

    public interface ISlotsArenaAnimator
    {
        Task ShowStartingPostcardsAnimationAsync(ISlotsArenaView slotsArenaView, CancellationToken token);
    }
}
