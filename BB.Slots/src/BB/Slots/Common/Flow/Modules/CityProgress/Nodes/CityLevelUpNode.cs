/*
 * Runs the city level-up step of a spin, after GetNewDataNode, when the new data holds
 * CityLevelUpData. It sums the pending level-up coin rewards and raises CityLevelUp with the city
 * progress and that sum. It then waits for LevelUpPresented, claiming the rewards when
 * LevelUpCoinsFlyToBalance fires during the presentation. On slots with the BigWheel module it may
 * next show one of two respin unlock popups, chosen by the level at which some bet unlocks.
 * Finally it refreshes the bets. Cancellation is checked after each await and returns Canceled.
 */
namespace BB.Slots.Common.Flow.Modules.CityProgress.Nodes
{
    using BB.Features.City;
    using BB.Features.Models.Rewards;
    using BB.Slots.Common.Data;
    using BB.Slots.Common.Data.Betting;
    using BB.Slots.Common.Flow.Graph;
    using BB.Slots.Common.Flow.Modules.CityProgress.Data;
    using BB.Slots.Common.Flow.Modules.CityProgress.Services;
    using BB.Slots.Common.Flow.Modules.Common.Nodes;
    using BB.Slots.Common.Networking.Models;
    using BB.Slots.Common.Reels;
    using Core.Utils;
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// A flow node whose collaborators are injected; it keeps no state between runs apart from the
    /// handler subscribed during one run.
    /// </summary>
    internal class CityLevelUpNode : IFlowNode<EmptyNodeResult>
    {
        private readonly IBettingManager _bettingManager;
        private readonly ISlotUserSession _slotUserSession;
        private readonly ISlotRewardsManager _slotRewardsManager;
        private readonly ICityProgressPopupsFactory _popupsFactory;
        private readonly ISpinBetsFactory _spinBetsFactory;
        private readonly ISlotFeaturesProvider _slotFeatures;
        private readonly MachineEventsAggregator _eventsAggregator;
        private readonly Func<int, ICityFacade> _cityFacadeFactory;

        public CityLevelUpNode(
            IBettingManager bettingManager,
            ISlotUserSession slotUserSession,
            ISlotRewardsManager slotRewardsManager,
            ICityProgressPopupsFactory popupsFactory,
            ISpinBetsFactory spinBetsFactory,
            ISlotFeaturesProvider slotFeatures,
            MachineEventsAggregator eventsAggregator,
            Func<int, ICityFacade> cityFacadeFactory)
        {
            _bettingManager = bettingManager;
            _slotUserSession = slotUserSession;
            _slotRewardsManager = slotRewardsManager;
            _popupsFactory = popupsFactory;
            _spinBetsFactory = spinBetsFactory;
            _slotFeatures = slotFeatures;
            _eventsAggregator = eventsAggregator;
            _cityFacadeFactory = cityFacadeFactory;
        }

        /// <summary>
        /// Handler for LevelUpCoinsFlyToBalance: claims the LevelUp rewards with spin processing
        /// params, so the balance changes when the coin animation reaches it rather than when the
        /// level-up is first shown.
        /// </summary>
        private void UpdateBalance()
        {
            _slotRewardsManager.ClaimRewards(SlotRewardsProcessingParams.Spin, RewardEvent.LevelUp);
        }

        private async Task<EmptyNodeResult> ExecuteAsync(NewDataResult newData, CancellationToken token)
        {
            // The trigger predicate only checks for CityLevelUpData, but progress is dereferenced
            // below, so the same new data is expected to carry CityProgressData too.
            CityProgressData progress = newData.Data.GetFirstOfType<CityProgressData>();
            // Peeks without claiming, so the rewards stay pending until UpdateBalance claims them;
            // only Coins rewards count, e.g. coin rewards of 500 and 1500 plus any non-coin reward
            // give 2000.
            var coins = _slotRewardsManager.PeekRewards(RewardEvent.LevelUp)
                .Where(r => r.Type == RewardType.Coins)
                .Sum(r => r.Amount);

            // Subscribed before CityLevelUp is raised, so a fly-to-balance event fired while the
            // level-up is being presented is not missed.
            _eventsAggregator.LevelUpCoinsFlyToBalance.Subscribe(UpdateBalance);

            // The waiter is created before the raise below, so a LevelUpPresented fired
            // synchronously from within that raise still completes it; its handler is removed
            // through the unsubscribe delegate.
            var waitLevelUpPresented = TaskUtils.FromEvent(
                a => _eventsAggregator.LevelUpPresented.Subscribe(a),
                a => _eventsAggregator.LevelUpPresented.Unsubscribe(a), 
                token);

            _eventsAggregator.CityLevelUp.Raise(new(progress.Progress, coins));

            try
            {
                await waitLevelUpPresented;
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
            }
            finally
            {
                // Runs on every exit path, so a canceled or failed run leaves no handler that
                // would claim rewards on a later level-up.
                _eventsAggregator.LevelUpCoinsFlyToBalance.Unsubscribe(UpdateBalance);
            }
            if (token.IsCancellationRequested)
            {
                return EmptyNodeResult.Canceled;
            }
            if (token.IsCancellationRequested)
            {
                return EmptyNodeResult.Canceled;
            }
            // The respin unlock popups are shown only for slots that support the BigWheel module.
            if (_slotFeatures.SupportsModule(SlotModule.BigWheel))
            {
                int currentLvl = progress.Progress.Level;
                string cityName = _cityFacadeFactory(_slotUserSession.CityId).Name;
                // The next level comes from the session's city progress, not from the spin data;
                // e.g. a session level of 7 makes nextLvl 8.
                int nextLvl = _slotUserSession.CityProgress.Level + 1;
                // Bet values for the current level and the current line count, passed to the popup
                // as plain integers.
                int[] tierBets = _spinBetsFactory.GenerateBets(currentLvl, _bettingManager.LinesCount).Select(t => t.Value).ToArray();

                // A bet unlocking at the next level takes priority; the second popup is shown only
                // when no bet unlocks at the next level and some bet unlocks at the session's
                // current level. When neither applies, no popup is shown.
                if (_bettingManager.AllBets.Any(t => t.UnlockLevel == nextLvl))
                {
                    await _popupsFactory.ShowNextLevelRespinUnlockPopupAsync(cityName, currentLvl, tierBets);
                }
                else if (_bettingManager.AllBets.Any(t => t.UnlockLevel == _slotUserSession.CityProgress.Level))
                {
                    await _popupsFactory.ShowRespinUnlockPopupAsync(cityName, currentLvl, tierBets);
                }
            }
            // Checked again because the popup await above may have finished after cancellation.
            if (token.IsCancellationRequested)
            {
                return EmptyNodeResult.Canceled;
            }
            // Bets are refreshed only after any popup is closed and only if not canceled.
            _bettingManager.UpdateBets();
            return EmptyNodeResult.FromTokenState(token);
        }

        /// <summary>
        /// Gate for TaskSource: the node runs only when the new data contains CityLevelUpData.
        /// </summary>
        private static bool CityLevelUpPresentPredicate(NewDataResult newData)
        {
            return newData.Data.IsPresent<CityLevelUpData>();
        }

        /// <summary>
        /// Chains this node after GetNewDataNode: that node's NewDataResult and the cancellation
        /// token are passed to ExecuteAsync, gated by CityLevelUpPresentPredicate.
        /// </summary>
        public static readonly FlowTaskSource<CityLevelUpNode, EmptyNodeResult> TaskSource
            = FlowTaskSource<CityLevelUpNode, EmptyNodeResult>.WithTask<GetNewDataNode, NewDataResult>(
                (s, _, p, t) => s.ExecuteAsync(p, t),
                CityLevelUpPresentPredicate);
    }
}
