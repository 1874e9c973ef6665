/*
 * Plays the bingo city unlock animation, which stops when stopToken is cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.App.Map.Bingo
{
    public interface IBingoCityUnlockAnimator
    {
        Task PlayAnimationAsync(IViewContext viewContext, CancellationToken stopToken);
    }
}
