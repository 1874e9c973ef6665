/*
 * Animates a duplicates pack conversion in the minigame view, given the balance difference to
 * show; awaiting the Task waits for the animation.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.PickPack.Communication.Models.Pack;
using BB.Features.PickPack.Views;

namespace BB.Features.PickPack.PurchaseFlow.Animators
{
    internal interface IPickPackDuplicateConversionAnimator
    {
        Task AnimateAsync(IMinigameView minigameView, DuplicatesPackModel duplicatesPack,
            int balanceDiff, CancellationToken token);
    }
}
