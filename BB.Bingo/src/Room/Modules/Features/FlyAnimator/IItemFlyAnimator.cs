/*
 * Plays the fly animation of an IModFlyAnimView inside a container node under a cancellation
 * token. Settable AbstractAction hooks cover the start of flying, the end of flying and completion
 * of the sequence.
 */
using BB.Bingo.Room.Common.Mods.ModViews;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.Room.Modules.Features.FlyAnimator
{
    internal interface IItemFlyAnimator
    {
        AbstractAction OnFlyingStarted { get; set; }
        AbstractAction OnFlyingEnded { get; set; }
        AbstractAction OnSequenceCompleted { get; set; }
        Task PlayFlyAnimationAsync(ContainerNode animationNode, IModFlyAnimView view, ItemFlyAnimationParameters parameters, CancellationToken token);
    }
}
