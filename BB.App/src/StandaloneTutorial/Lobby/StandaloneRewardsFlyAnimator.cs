/*
 * Flies every reward view toward the target node at the same time, but staggered. Reward i waits
 * delay * i before starting, so with a delay of 100 the third reward waits 200. Each reward is
 * added under the target, waits, switches to its fly state, moves over its fly duration, plays its
 * end state and is then removed from its parent. The returned task completes once every reward's
 * flow has finished.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using BB.App.StandaloneTutorial.Lobby.Views;

namespace BB.App.StandaloneTutorial.Lobby
{
    internal class StandaloneRewardsFlyAnimator : IStandaloneRewardsFlyAnimator
    {
        public Task AnimateCreditsAsync(ContainerNode @from, ContainerNode to, IReadOnlyList<IStandaloneMapIntroRewardView> rewards, int delay,
            IFramePulse framePulse, CancellationToken token)
        {
            return Task.WhenAll(rewards.Select((r, i) => FlyRewardAnimationAsync(from, to, r, delay * i, i, framePulse, token)));
        }

        private async Task FlyRewardAnimationAsync(ContainerNode @from, ContainerNode to, IStandaloneMapIntroRewardView reward,
            int delay, int order, IFramePulse framePulse, CancellationToken token)
        {
            // Reward 0 gets draw order int.MaxValue, reward 1 gets int.MaxValue - 1, and so on, so
            // the draw orders stay distinct and follow the index.
            to.AddChildWithDrawOrder(reward, int.MaxValue - order);
            await new Flow(token, $"{nameof(FlyRewardAnimationAsync)}")
                .WithTask(() => MonosyneTimer.WaitSafeAsync(delay, framePulse, token))
                .WithVoid(reward.Fly)
                .WithTask(() => ActionUtils.StartActionAsync(reward.Content.GetMoveAction(to, reward.GetFlyDuration(), @from), framePulse, token))
                .WithTask(() => reward.EndAsync().WithFastCancellationSafe(token))
                .Run();
            reward.RemoveFromParent();
        }
    }
}
