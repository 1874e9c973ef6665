/*
 * Flow step that runs after the new-data step, but only when that step's data holds a progressive
 * jackpot entry. It announces the jackpot winner through the notifier and then claims the spin's
 * jackpot rewards. The notification always completes first. The claim is skipped if cancellation
 * was requested while it ran.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Data;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Services;
using BB.Features.Models.Rewards;
using BB.Slots.Common.Data;
using BB.Slots.Common.Reels;

namespace BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Nodes
{
    internal class ProgressiveJackpotNode : IFlowNode<EmptyNodeResult>
    {
        private readonly IProgressiveJackpotNotifier _jackpotNotifier;
        private readonly ISlotRewardsManager _slotRewardsManager;

        public ProgressiveJackpotNode(IProgressiveJackpotNotifier jackpotNotifier, ISlotRewardsManager slotRewardsManager)
        {
            _jackpotNotifier = jackpotNotifier;
            _slotRewardsManager = slotRewardsManager;
        }

        /// <summary>
        /// Attaches this node behind GetNewDataNode. JackpotDataPresentPredicate gates it, so
        /// ExecuteAsync only sees data that holds a ProgressiveJackpotData.
        /// </summary>
        public static readonly FlowTaskSource<ProgressiveJackpotNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<ProgressiveJackpotNode, EmptyNodeResult>
                .WithTask<GetNewDataNode, NewDataResult>(
                    (s, a, p, t) =>
                    {
                        return s.ExecuteAsync(p, t);
                    }, JackpotDataPresentPredicate);

        private async Task<EmptyNodeResult> ExecuteAsync(NewDataResult newData, CancellationToken token)
        {
            // The predicate has already confirmed the entry exists, so this lookup is expected to
            // find one.
            var progressiveJackpotData = newData.Data.GetFirstOfType<ProgressiveJackpotData>();

            await _jackpotNotifier.NotifyJackpotWinnerAsync(progressiveJackpotData.WinInfo);

            // Cancellation is checked only after the notification, so a cancelled flow may still
            // show the winner but never claims the reward.
            if (!token.IsCancellationRequested)
            {
                await _slotRewardsManager.ClaimRewardsAsync(SlotRewardsProcessingParams.Spin, RewardEvent.JackpotWin);
            }

            // The result reports whether the token was cancelled, letting the graph tell a
            // finished run from an aborted one.
            return EmptyNodeResult.FromTokenState(token);
        }

        private static bool JackpotDataPresentPredicate(NewDataResult newData)
        {
            return newData.Data.IsPresent<ProgressiveJackpotData>();
        }
    }
}
