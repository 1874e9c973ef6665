/*
 * Pushes the current unified progressive data for the apparatus and active bet into the
 * progressive's UpdateAsync after each spin that carries both a spin result and unified
 * progressive data. Unlike the advance and reset nodes, it has no level-change or counter check
 * and no previous snapshot. Whenever a progressive exists, the update runs.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services;
using BB.Slots.Common.Flow.Modules.Spin.Data;
using BB.Slots.Common.Reels;
using BB.Utils;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Nodes
{
    internal class UnifiedProgressiveUpdateNode : IFlowNode<EmptyNodeResult>
    {
        /// <summary>
        /// The predicate runs against GetNewDataNode's result; that result itself is not passed on
        /// to ExecuteAsync.
        /// </summary>
        public static readonly FlowTaskSource<UnifiedProgressiveUpdateNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<UnifiedProgressiveUpdateNode, EmptyNodeResult>
               .WithTask<GetNewDataNode, NewDataResult>((s, a, p, t) => s.ExecuteAsync(a, t), PersonalProgressivePresentPredicate);

        private readonly IBettingManager _bettingManager;
        private readonly IUnifiedProgressiveProvider _progressiveProvider;
        private readonly IUnifiedProgressiveDataProvider _progressiveDataProvider;

        public UnifiedProgressiveUpdateNode(IBettingManager bettingManager,
                                             IUnifiedProgressiveProvider progressiveProvider,
                                             IUnifiedProgressiveDataProvider progressiveDataProvider)
        {
            _bettingManager = bettingManager;
            _progressiveProvider = progressiveProvider;
            _progressiveDataProvider = progressiveDataProvider;
        }

        private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, CancellationToken token)
        {
            // Without a progressive the node still completes, returning a result built from the
            // token state.
            if (_progressiveProvider.HasProgressive)
            {
                // Data is keyed by apparatus Id and active bet Index, so a bet change can select a
                // different data set.
                var currentData = _progressiveDataProvider.GetCurrentData(apparatus.Id, _bettingManager.ActiveBet.Index);
                await _progressiveProvider.Progressive.UpdateAsync(currentData);
            }
            return EmptyNodeResult.FromTokenState(token);
        }

        private static bool PersonalProgressivePresentPredicate(NewDataResult newData) =>
            newData.Data.IsPresent<SpinResultData>() &&
            newData.Data.IsPresent<UnifiedProgressiveData>();
    }
}
