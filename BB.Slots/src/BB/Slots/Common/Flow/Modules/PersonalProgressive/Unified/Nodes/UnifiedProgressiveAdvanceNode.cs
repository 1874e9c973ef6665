/*
 * Advances the unified progressive after a spin, choosing which data snapshot to pass to the
 * progressive's AdvanceAsync. Normally it passes the current data for the apparatus and active
 * bet. When the progressive level has changed, it uses the previous snapshot instead, with its
 * winning or reset quests forced to full. The step runs only when the new data carries both a spin
 * result and unified progressive data.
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
    internal class UnifiedProgressiveAdvanceNode : IFlowNode<EmptyNodeResult>
    {
        /// <summary>
        /// Bound to GetNewDataNode's result and gated by the predicate below; only the second and
        /// fourth lambda arguments reach ExecuteAsync.
        /// </summary>
        public static readonly FlowTaskSource<UnifiedProgressiveAdvanceNode, EmptyNodeResult> TaskSource =
            FlowTaskSource<UnifiedProgressiveAdvanceNode, EmptyNodeResult>
               .WithTask<GetNewDataNode, NewDataResult>((s, a, p, t) => s.ExecuteAsync(a, t), PersonalProgressivePresentPredicate);
        
        private readonly IBettingManager _bettingManager;
        private readonly IUnifiedProgressiveProvider _progressiveProvider;
        private readonly IPersonalProgressiveDataProvider _progressiveLevelProvider;
        private readonly IUnifiedProgressiveDataProvider _progressiveDataProvider;

        public UnifiedProgressiveAdvanceNode(IBettingManager bettingManager,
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
                // On a level change the previous snapshot is advanced in one of two ways below; if
                // neither applies, control falls through to the current data.
                if (_progressiveLevelProvider.IsProgressiveLevelChanged)
                {
                    var previousData = _progressiveDataProvider.GetPreviousData(apparatus.Id, _bettingManager.ActiveBet.Index);
                    var winningQuest = previousData.Quests.FirstOrDefault(q => q.IsWinning);
                    if (winningQuest != null)
                    {
                        // Fills the winning quest's bar on the object returned by GetPreviousData,
                        // e.g. Current 40 with Goal 100 becomes 100 before advancing.
                        winningQuest.Current = winningQuest.Goal;
                        await _progressiveProvider.Progressive.AdvanceAsync(previousData);
                        return EmptyNodeResult.FromTokenState(token);
                    }

                    var newData = _progressiveDataProvider.GetCurrentData(apparatus.Id, _bettingManager.ActiveBet.Index);
                    // Quests flagged IsReset in the current data pick quests in the previous
                    // snapshot by Index, not position. Example: if only quest 1 is reset, previous
                    // quest 1 is set to its Goal and quests 0 and 2 stay as they were.
                    UnifiedProgressiveQuestData[] winningQuests = newData.Quests.Where(q => q.IsReset).ToArray();
                    if (winningQuests.Any())
                    {
                        foreach (var quest in previousData.Quests.Where(q => winningQuests.Any(w => w.Index == q.Index)))
                        {
                            quest.Current = quest.Goal;
                        }
                        await _progressiveProvider.Progressive.AdvanceAsync(previousData);
                        return EmptyNodeResult.FromTokenState(token);
                    }
                }

                // Reached when there is no level change, or when there is a level change with
                // neither a winning nor a reset quest.
                var currentData = _progressiveDataProvider.GetCurrentData(apparatus.Id, _bettingManager.ActiveBet.Index);
                await _progressiveProvider.Progressive.AdvanceAsync(currentData);
            }
            return EmptyNodeResult.FromTokenState(token);
        }

        /// <summary>
        /// Same gate as the reset and update nodes: both payload types must be present in the new
        /// data.
        /// </summary>
        private static bool PersonalProgressivePresentPredicate(NewDataResult newData) =>
            newData.Data.IsPresent<SpinResultData>() &&
            newData.Data.IsPresent<UnifiedProgressiveData>();
    }
}
