/*
 * Runs the shared looping payline display for bonus spins, but only while the spin manager is
 * suspended. The node is wired to the NewDataResult of GetNewDataNode and runs only when
 * BonusPaylineData is present. Completion of the spin manager's wait cancels a linked token, which
 * ends the loop.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Data;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.Paylines.Bonus.Data;
using BB.Slots.Common.Flow.Modules.Paylines.Common.Nodes;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Ui.Bottom;
using Core.Utils;

namespace BB.Slots.Common.Flow.Modules.Paylines.Bonus.Nodes
{
    internal class BonusPaylineLoopNode : PaylineLoopNode<BonusPaylineData>
    {
        /// <summary>
        /// Binds ExecuteAsync to the result of GetNewDataNode, gated by PaylinesPresentPredicate,
        /// so the node runs only for spins carrying bonus payline data.
        /// </summary>
        public static readonly FlowTaskSource<BonusPaylineLoopNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<BonusPaylineLoopNode, EmptyNodeResult>
                .WithTask<GetNewDataNode, NewDataResult>((s, a, p, t) => s.ExecuteAsync(a, p, t),
                    PaylinesPresentPredicate);

        private readonly ISpinManager _spinManager;

        public BonusPaylineLoopNode(IBettingManager bettingManager, ISlotStateProvider slotStateProvider,
            ISlotInfoProvider slotInfoProvider, IBottomUiManager bottomUiManager, ISpinManager spinManager,
            MachineEventsAggregator eventsAggregator) : base(bettingManager,
            slotStateProvider, slotInfoProvider, bottomUiManager, eventsAggregator)
        {
            _spinManager = spinManager;
        }

        protected override async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, NewDataResult dataResult,
            CancellationToken token)
        {
            // When the spin manager is not suspended, there is nothing to wait on, so the loop is
            // skipped and the result reflects only the caller's token.
            if (!_spinManager.IsSuspended)
            {
                return EmptyNodeResult.FromTokenState(token);
            }

            var linkedToken = CancellationTokenSource.CreateLinkedTokenSource(token);
            // When the spin manager's wait completes, the linked token is cancelled, and the base
            // loop leaves its endless cycle. If the outer token is cancelled first, the linked
            // token is already cancelled through the link.
            _spinManager.WaitAsync().ContinueWith(t => linkedToken.Cancel(), token).AvoidUnobserved();
            return await base.ExecuteAsync(apparatus, dataResult, linkedToken.Token);
        }

        private static bool PaylinesPresentPredicate(NewDataResult newData) =>
            newData.Data.IsPresentStrict<BonusPaylineData>();
    }
}
