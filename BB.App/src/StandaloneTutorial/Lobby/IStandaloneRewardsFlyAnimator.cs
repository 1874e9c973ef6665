/*
 * Animates reward credit views flying between two nodes with a delay, driven by a frame pulse and
 * stoppable by a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.App.StandaloneTutorial.Lobby.Views;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.App.StandaloneTutorial.Lobby
{
    interface IStandaloneRewardsFlyAnimator
    {
        Task AnimateCreditsAsync(
            ContainerNode from,
            ContainerNode to,
            IReadOnlyList<IStandaloneMapIntroRewardView> rewards,
            int delay,
            IFramePulse framePulse,
            CancellationToken token);
    }
}
