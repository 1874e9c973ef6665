/*
 * Declares the progress update animation on the multiboard view. It is driven by a progress model,
 * with a flag for whether the mission changed.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Dice.Communication.Models.GetData.Multiboard;
using BB.Features.Dice.Multiboard.Views;

namespace BB.Features.Dice.Multiboard.Actions.UpdateProgress
{
    internal interface IMultiboardUpdateProgressAnimator
    {
        Task AnimateAsync(MultiboardProgressModel progressModel, bool isMissionChanged, IMultiboardMinigameView minigameView, CancellationToken token);
    }
}
