/*
 * Resets the unified progressive after a spin when the progressive level has changed or the data
 * provider reports a decreased counter. In that case it passes the current data for the apparatus
 * and active bet to the progressive's ResetAsync. Otherwise, or when no progressive exists, it
 * does nothing and returns a result built from the token state. It runs under the same new-data
 * gate as the advance and update nodes.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow.Graph;
using BB.Slots.Common.Flow.Modules.Common.Nodes;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Services;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services;
using BB.Slots.Common.Flow.Modules.Spin.Data;
using BB.Slots.Common.Reels;
using BB.Utils;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Nodes
{
    internal class UnifiedProgressiveResetNode : IFlowNode<EmptyNodeResult>
    {
        /// <summary>
        /// Bound to GetNewDataNode's NewDataResult and gated by the predicate below; ExecuteAsync
        /// ignores that result and reads its data through the provider instead.
        /// </summary>
        public static readonly FlowTaskSource<UnifiedProgressiveResetNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<UnifiedProgressiveResetNode, EmptyNodeResult>
               .WithTask<GetNewDataNode, NewDataResult>((s, a, p, t) => s.ExecuteAsync(a, t), PersonalProgressivePresentPredicate);

        private readonly IBettingManager _bettingManager;
        private readonly IUnifiedProgressiveProvider _progressiveProvider;
        private readonly IPersonalProgressiveDataProvider _progressiveLevelProvider;
        /// <summary>
        /// The level provider supplies the level-change flag; the data provider supplies the
        /// counter flag and the data itself.
        /// </summary>
        private readonly IUnifiedProgressiveDataProvider _progressiveDataProvider;

        public UnifiedProgressiveResetNode(IBettingManager bettingManager,
                                            IUnifiedProgressiveProvider progressiveProvider,
                                            IPersonalProgressiveDataProvider progressiveLevelProvider,
                                            IUnifiedProgressiveDataProvider progressiveDataProvider)
        {
            _bettingManager = bettingManager;
            _progressiveProvider = progressiveProvider;
            _progressiveLevelProvider = progressiveLevelProvider;
            _progressiveDataProvider = progressiveDataProvider;
        }

        private async Task<EmptyNodeResult> ExecuteAsync(IApparatus apparatus, CancellationToken token)
        {
            if (_progressiveProvider.HasProgressive)
            {
                // Either trigger is enough. Unlike the advance node, no previous snapshot is used,
                // so the reset always works from the current data.
                if (_progressiveLevelProvider.IsProgressiveLevelChanged || _progressiveDataProvider.IsCounterDecreased)
                {
                    var currentData = _progressiveDataProvider.GetCurrentData(apparatus.Id, _bettingManager.ActiveBet.Index);
                    await _progressiveProvider.Progressive.ResetAsync(currentData);
                }
            }
            return EmptyNodeResult.FromTokenState(token);
        }

        private static bool PersonalProgressivePresentPredicate(NewDataResult newData) =>
            newData.Data.IsPresent<SpinResultData>() &&
            newData.Data.IsPresent<UnifiedProgressiveData>();
    }
}
