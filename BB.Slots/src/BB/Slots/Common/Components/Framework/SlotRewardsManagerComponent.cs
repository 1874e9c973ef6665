/*
 * Lists rewards for reward events, drops slot-bet rewards meant for another city, and claims the
 * rest either silently through the rewards manager or through a claiming flow. The flow wraps the
 * rewards and processing parameters in a bundle. The bundle decides whether to claim plain
 * rewards, add stored spin wins to the win meter, and pass reward IDs to the rewards handler. The
 * class also reports free-spins-forever state from the session, counts out-of-coins impressions
 * against a limit, and runs the command that gets free-spins-forever coins.
 */
using BB.Features;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Slots;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Info;
using BB.Slots.Features.FreeSpinsForever;
using BB.Slots.Features.FreeSpinsForever.Common.Commands;
using BB.Utils;
using Core;
using Core.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Slots.Common.Components.Framework
{
    internal class SlotRewardsManagerComponent :
        FrameworkSlotComponentBase,
        ISlotRewardsManager,
        IFreeSpinsForeverCoinsManager
    {
        #region Private Fields

        private readonly ISlotUserSession _session;
        private readonly IRewardsManager _rewardsManager;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly ISpinWinsRepository _spinWinsRepository;
        private readonly IWinMeterAggregator _winMeterAggregator;
        private readonly IGetFreeSpinsForeverCoinsCommand _getFreeSpinsForeverCoinsCommand;
        private readonly ISlotsFreeSpinsImpressionsCountProvider _impressionsCountProvider;

        private bool _showOutOfCoinsPopup;
        private bool _isFeatureAvailable;

        #endregion

        #region C-tor

        public SlotRewardsManagerComponent(
            ISlotUserSession session,
            IRewardsManager rewardsManager,
            IRewardsHandler rewardsHandler,
            ISpinWinsRepository spinWinsRepository,
            IWinMeterAggregator winMeterAggregator,
            IGetFreeSpinsForeverCoinsCommand getFreeSpinsForeverCoinsCommand,
            ISlotsFreeSpinsImpressionsCountProvider impressionsCountProvider)
        {
            _session = session;
            _rewardsManager = rewardsManager;
            _rewardsHandler = rewardsHandler;
            _spinWinsRepository = spinWinsRepository;
            _winMeterAggregator = winMeterAggregator;
            _getFreeSpinsForeverCoinsCommand = getFreeSpinsForeverCoinsCommand;
            _impressionsCountProvider = impressionsCountProvider;
        }

        #endregion

        #region FreeSpinsForever

        public bool IsFeatureAvailable => _session.FreeSpinsForever.IsAvailable;
        /// <summary>
        /// Strictly less than, so a balance equal to the trigger threshold, say 100 and 100, gives
        /// false.
        /// </summary>
        public bool IsBalanceLessThanThreshold => _session.Balance < _session.FreeSpinsForever.TriggerThreshold;
        /// <summary>
        /// True while the stored impression count is below the session's limit; with a limit of 3
        /// it is false once the count reaches 3.
        /// </summary>
        public bool ShouldShowOutOfCoinsPopup => _impressionsCountProvider.SlotsFreeSpinsForeverImpressionsCount < _session.FreeSpinsForever.ImpressionsLimit;
        #endregion

        #region Rewards Functionality

        /// <summary>
        /// Uses the same city filter as PeekRewards, so a slot-bet reward for another city does not
        /// count.
        /// </summary>
        public bool HasRewards(RewardEvent rewardEvent)
        {
            return !PeekRewards(rewardEvent).IsNullOrEmpty();
        }

        public bool HasTypedRewards(RewardEvent rewardEvent, params RewardType[] rewardTypes)
        {
            return !PeekTypedRewards(rewardEvent, rewardTypes).IsNullOrEmpty();
        }

        public IReadOnlyList<RewardModel> PeekRewards(RewardEvent rewardEvent)
        {
            return FilterRewards(_rewardsManager.List(rewardEvent));
        }

        public IReadOnlyList<RewardModel> PeekTypedRewards(RewardEvent rewardEvent, params RewardType[] rewardTypes)
        {
            // Keeps rewards whose type appears in rewardTypes; with no types passed nothing
            // matches.
            return FilterRewards(_rewardsManager.List(rewardEvent).Where(r => Array.IndexOf(rewardTypes, r.Type) >= 0));
        }

        /// <summary>
        /// Rewards from all given events are joined in event order, filtered, and handed to the
        /// claiming flow without awaiting it. The array therefore returns before claiming finishes.
        /// </summary>
        public IReadOnlyList<RewardModel> ClaimRewards(SlotRewardsProcessingParams parameters, params RewardEvent[] rewardEvents)
        {
            var rewards = FilterRewards(rewardEvents.SelectMany(e => _rewardsManager.List(e)));
            ClaimRewardsInternal(rewards, parameters);

            return rewards;
        }

        public IReadOnlyList<RewardModel> ClaimTypedRewards(RewardEvent rewardEvent, RewardType rewardType, SlotRewardsProcessingParams parameters)
        {
            var rewards = FilterRewards(_rewardsManager.List(rewardEvent).Where(r => r.Type == rewardType));
            ClaimRewardsInternal(rewards, parameters);

            return rewards;
        }

        /// <summary>
        /// Same selection as ClaimRewards, but the returned task finishes only after the claiming
        /// flow has run, resolving to the filtered rewards.
        /// </summary>
        public Task<IReadOnlyList<RewardModel>> ClaimRewardsAsync(SlotRewardsProcessingParams parameters, params RewardEvent[] rewardEvents)
        {
            var rewards = FilterRewards(rewardEvents.SelectMany(e => _rewardsManager.List(e)));
            return ClaimRewardsInternalAsync(rewards, parameters);
        }

        public Task<IReadOnlyList<RewardModel>> ClaimTypedRewardsAsync(RewardEvent rewardEvent, RewardType rewardType, SlotRewardsProcessingParams parameters)
        {
            var rewards = FilterRewards(_rewardsManager.List(rewardEvent).Where(r => r.Type == rewardType));
            return ClaimRewardsInternalAsync(rewards, parameters);
        }

        /// <summary>
        /// Claims straight through the rewards manager, with no win meter update and no rewards
        /// handler.
        /// </summary>
        public IReadOnlyList<RewardModel> ClaimRewardsSilent(RewardEvent rewardEvent)
        {
            var rewards = FilterRewards(_rewardsManager.List(rewardEvent));
            _rewardsManager.ClaimRewards(rewards);

            return rewards;
        }

        public IReadOnlyList<RewardModel> ClaimTypedRewardsSilent(RewardEvent rewardEvent, RewardType rewardType)
        {
            var rewards = FilterRewards(_rewardsManager.List(rewardEvent).Where(r => r.Type == rewardType));
            _rewardsManager.ClaimRewards(rewards);

            return rewards;
        }

        /// <summary>
        /// Handles events one after another, awaiting each win before the next. Events missing from
        /// the spin wins repository, or whose win data is the shared Empty instance, are skipped.
        /// The loop stops early once the controller is no longer alive.
        /// </summary>
        private async Task ClaimWinMeterAsync(RewardEvent[] rewardEvents)
        {
            foreach (var rewardEvent in rewardEvents)
            {
                if (!IsControllerAlive)
                {
                    break;
                }

                if (_spinWinsRepository.Contains(rewardEvent))
                {
                    var winData = _spinWinsRepository.GetWinIndicatorData(rewardEvent);
                    // Compared by reference, so only the Empty instance itself is skipped.
                    if (!ReferenceEquals(winData, WinIndicatorData.Empty))
                    {
                        await _winMeterAggregator.AddWinAsync(winData, DisposeToken);
                    }
                }
            }
        }

        private void ClaimRewardsInternal(RewardModel[] rewards, SlotRewardsProcessingParams parameters)
        {
            ClaimRewardsInternalAsync(rewards, parameters).AvoidUnobserved();
        }

        private async Task<IReadOnlyList<RewardModel>> ClaimRewardsInternalAsync(RewardModel[] rewards, SlotRewardsProcessingParams parameters)
        {
            // The bundle decides from the rewards and parameters which of the three tasks below
            // does any work; each returns a completed task when its part does not apply. The flow
            // runs under StopToken, and the method returns the input array rather than the
            // bundle's subsets.
            var bundle = new SlotRewardsBundle(rewards, parameters);

            await new Core.Utils.Flow(StopToken, "Rewards Claiming")
                .WithTask(() => ClaimPlainRewardsAsync(bundle))
                .WithTask(() => ClaimWinMeterRewardsAsync(bundle))
                .WithTask(() => HandleRewardsAsync(bundle))
                .Run();

            return rewards;
        }

        private Task ClaimPlainRewardsAsync(ISlotRewardsBundle bundle)
        {
            if (bundle.HasRewardsToClaim)
            {
                _rewardsManager.ClaimRewards(bundle.RewardsToClaim);
            }

            return TaskUtils.CompletedTask;
        }

        private Task ClaimWinMeterRewardsAsync(ISlotRewardsBundle bundle)
        {
            if (bundle.ClaimWinMeter)
            {
                return ClaimWinMeterAsync(bundle.WinMeterEvents);
            }

            return TaskUtils.CompletedTask;
        }

        private Task HandleRewardsAsync(ISlotRewardsBundle bundle)
        {
            if (bundle.HasRewardsToHandle)
            {
                // The handler receives only reward IDs, together with this manager and the slot
                // spin settings.
                return _rewardsHandler.HandleAsync(this, bundle.RewardsToHandle
                    .Select(r => r.Id)
                    .ToArray(), RewardsHandlerSettings.SlotsSpinSettings);
            }

            return TaskUtils.CompletedTask;
        }

        /// <summary>
        /// Copies the rewards into a list and removes slot-bet rewards whose city differs from the
        /// session's; other types stay whatever their city. For example, slot-bet rewards for
        /// cities 5 and 7 plus one other reward, with session city 5, leave the city-5 slot-bet and
        /// the other one.
        /// </summary>
        private RewardModel[] FilterRewards(IEnumerable<RewardModel> rewards)
        {
            List<RewardModel> filteredRewardsList = new List<RewardModel>(rewards);

            filteredRewardsList.RemoveAll(r =>
                r.Type == RewardType.SlotBet && r.Options.CityId != _session.CityId);

            return filteredRewardsList.ToArray();
        }
        #endregion

        #region Windows

        public void AdjustImpression()
        {
            // Counts only while under the limit, so the counter stops there: with a limit of 3 it
            // goes 0, 1, 2, 3 and then stays.
            if (ShouldShowOutOfCoinsPopup)
            {
                _impressionsCountProvider.SlotsFreeSpinsForeverImpressionsCount++;
            }
        }
        #endregion

        #region Free Spins Forever

        public Task<IOperationResult> GetFreeSpinsForeverCoinsAsync()
        {
            // Runs with the component's view context and stop token.
            return _getFreeSpinsForeverCoinsCommand.ExecuteAsync(ViewContext, StopToken);
        }

        #endregion
    }
}
