/*
 * Runs the shared payline loop for regular spins, with extra handling for autospins. Its task
 * source runs it after GetNewDataNode only when regular payline data is present and bonus payline
 * data is not. During autospins the loop is skipped unless spins are suspended, and then it lasts
 * only until the spin manager resumes.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Bonus.Data;
using BB.Slots.Common.Flow.Modules.Paylines.Common.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Regular.Data;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Ui.Bottom;
using Core.Utils;

namespace BB.Slots.Common.Flow.Modules.Paylines.Regular.Nodes
{
    internal class RegularPaylineLoopNode : PaylineLoopNode<RegularPaylineData>
    {
        private readonly ISpinManager _spinManager;

        public RegularPaylineLoopNode(IBettingManager bettingManager, ISlotStateProvider slotStateProvider, ISlotInfoProvider slotInfoProvider,
            IBottomUiManager bottomUiManager, ISpinManager spinManager, MachineEventsAggregator eventsAggregator) : base(bettingManager, slotStateProvider, slotInfoProvider, bottomUiManager, eventsAggregator)
        {
            _spinManager = spinManager;
        }

        /// <summary>
        /// Hides the base TaskSource so the flow builds this subclass and calls its override.
        /// </summary>
        public new static readonly FlowTaskSource<RegularPaylineLoopNode, EmptyNodeResult> TaskSource = FlowTaskSource<RegularPaylineLoopNode, EmptyNodeResult>.WithTask<GetNewDataNode, NewDataResult>((s, a, p, t) => s.ExecuteAsync(a, p, t), PaylinesPresentPredicate);

        protected override async Task<EmptyNodeResult > ExecuteAsync(IApparatus apparatus, NewDataResult dataResult, CancellationToken token)
        {
            // A linked source lets the autospin branch stop the loop without cancelling the
            // caller's token. Outside autospins it is cancelled only through that token.
            var linkedToken = CancellationTokenSource.CreateLinkedTokenSource(token);
            if (SlotStateProvider.IsAutospins)
            {
                if (_spinManager.IsSuspended)
                {
                    // Cancels the loop once the spin manager resumes, but only if autospins are
                    // still on; the continuation does not run if the outer token is cancelled
                    // first.
                    _spinManager.WaitAsync().ContinueWith(_ =>
                    {
                        if (SlotStateProvider.IsAutospins)
                            linkedToken.Cancel();
                    }, token).AvoidUnobserved();
                }
                else
                {
                    // Autospins without suspension skip the loop entirely.
                    return EmptyNodeResult.FromTokenState(token);
                }
            }

            return await base.ExecuteAsync(apparatus, dataResult, linkedToken.Token);
        }

        private static bool PaylinesPresentPredicate(NewDataResult newData)
        {
            return newData.Data.IsPresentStrict<RegularPaylineData>() && !newData.Data.IsPresentStrict<BonusPaylineData>();
        }

    }
}
