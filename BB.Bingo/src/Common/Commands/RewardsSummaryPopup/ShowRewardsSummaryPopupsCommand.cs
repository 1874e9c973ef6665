/*
 * Shows won rewards in a series of auto-closing summary popups, then hands the rewards on to a
 * handler and optionally a dispatcher. The shown rewards are first merged: combinable rewards are
 * joined, and coupons and pantry passes are kept separate. A Flow then runs three steps in order:
 * popups page through the merged list, the handler processes RewardsToHandle, and each of those
 * rewards is dispatched when IsDispatchEnabled allows it. The list shown and the list handled come
 * in separately, so they can differ.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Bingo.Common.Extentions;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;

namespace BB.Bingo.Common.Commands.RewardsSummaryPopup
{
    /// <summary>
    /// Immutable settings for one run of the popup flow.
    /// </summary>
    internal class ShowRewardsSummaryPopupCommandParameters
    {
        /// <summary>
        /// Largest number of rewards placed on one popup; longer lists are split across several
        /// popups.
        /// </summary>
        public readonly int PopupRewardsMaxAmount;
        public readonly int PopupAutoCloseTimeMs;
        public readonly IShowingBehavior PopupShowingBehaviour;
        public readonly bool IsDispatchEnabled;
        public readonly RewardsHandlerSettings RewardsHandlerSettings;
        public readonly IReadOnlyList<RewardModel> ShowingRewards;
        public readonly RewardModel[] RewardsToHandle;

        public ShowRewardsSummaryPopupCommandParameters(
            int popupRewardsMaxAmount,
            int popupAutoCloseTimeMs,
            IShowingBehavior popupShowingBehaviour,
            bool isDispatchEnabled,
            RewardsHandlerSettings rewardsHandlerSettings,
            IReadOnlyList<RewardModel> showingRewards,
            RewardModel[] rewardsToHandle)
        {
            PopupRewardsMaxAmount = popupRewardsMaxAmount;
            PopupAutoCloseTimeMs = popupAutoCloseTimeMs;
            PopupShowingBehaviour = popupShowingBehaviour;
            IsDispatchEnabled = isDispatchEnabled;
            RewardsHandlerSettings = rewardsHandlerSettings;
            ShowingRewards = showingRewards;
            RewardsToHandle = rewardsToHandle;
        }
    }

    internal class ShowRewardsSummaryPopupsCommand : IShowRewardsSummaryPopupsCommand
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ISetupRewardsSummaryPopupComponentCommand _setupRewardsComponentCommand;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IRewardsDispatcher _rewardsDispatcher;

        public ShowRewardsSummaryPopupsCommand(
            IShowPopupCommand showPopupCommand,
            ISetupRewardsSummaryPopupComponentCommand setupRewardsComponentCommand,
            IRewardsHandler rewardsHandler,
            IRewardsDispatcher rewardsDispatcher)
        {
            _showPopupCommand = showPopupCommand;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _rewardsHandler = rewardsHandler;
            _rewardsDispatcher = rewardsDispatcher;
        }

        public Task ExecuteAsync(ControllerBase controller,
            System.Func<Task<OperationResult<IRewardsSummaryPopup>>> createPopupFunc,
            ShowRewardsSummaryPopupCommandParameters parameters,
            CancellationToken token)
        {
            // Merging happens before the flow starts, so every popup reads from the same combined
            // list.
            var aggregatedRewards = SumRewards(parameters.ShowingRewards);
            var rewardsToHandle = parameters.RewardsToHandle;

            // The steps run in the order added: showing, then handling, then dispatching.
            return new Flow(token, "ShowRewardsSummaryPopupsFlow")
                .WithTask(() => ShowWonRewardsAsync(controller, createPopupFunc, aggregatedRewards, parameters, token))
                .WithTask(() => _rewardsHandler.HandleAsync(controller, rewardsToHandle,
                    parameters.RewardsHandlerSettings))
                .WithVoid(() => rewardsToHandle.ForEach(r => _rewardsDispatcher.Dispatch(r)),
                    parameters.IsDispatchEnabled)
                .Run();
        }

        /// <summary>
        /// Rewards that are not coupons or pantry passes are combined by CombineRewards. Coupons
        /// and pantry passes are then appended unmerged, in their original order, after the
        /// combined ones.
        /// </summary>
        private static IReadOnlyList<RewardModel> SumRewards(IReadOnlyList<RewardModel> wonRewards)
        {
            var nonCouponWonRewards = wonRewards
                .Where(x => x.Type != RewardType.Coupon && !x.IsPantryPass())
                .CombineRewards().ToList();

            // Only the first Inventory reward in the combined list gets ItemId 0; any later
            // Inventory entries keep theirs.
            var freeSpinReward = nonCouponWonRewards.FirstOrDefault(x => x.Type == RewardType.Inventory);
            if (freeSpinReward != null)
            {
                freeSpinReward.ItemId = 0;
            }

            // Coupons and Pantry Pass are not combinable
            nonCouponWonRewards.AddRange(wonRewards
                .Where(x => x.Type == RewardType.Coupon || x.IsPantryPass()));

            return nonCouponWonRewards;
        }

        /// <summary>
        /// Pages through the list one popup at a time. With 7 rewards and a maximum of 3, it shows
        /// popups with 3, 3 and 1 rewards. Each popup is created, filled, shown with auto-close,
        /// and disposed before the next one.
        /// </summary>
        private async Task ShowWonRewardsAsync(
            ControllerBase controller,
            System.Func<Task<OperationResult<IRewardsSummaryPopup>>> createPopupFunc, 
            IReadOnlyList<RewardModel> wonRewards,
            ShowRewardsSummaryPopupCommandParameters parameters,
            CancellationToken token)
        {
            var rewardsRemainToShow = new List<RewardModel>(wonRewards);

            while (rewardsRemainToShow.Count > 0 && !token.IsCancellationRequested)
            {
                var result = await createPopupFunc();

                // A cancelled popup creation ends the whole showing step; the rewards still left
                // are not shown.
                if (result.IsCancelled) return;

                var rewardsShowingOnPopup = rewardsRemainToShow
                    .Take(parameters.PopupRewardsMaxAmount)
                    .ToArray();
                
                // The using block disposes the popup after it closes, and also when the loop
                // breaks on cancellation.
                using (var popupView = result.Result)
                {
                    await _setupRewardsComponentCommand.ExecuteAsync(popupView.RewardsComponent,
                        rewardsShowingOnPopup, TextModes.Combine, token);
                
                    if (token.IsCancellationRequested) break;
                    
                    await _showPopupCommand.ShowPopupWithAutoCloseAsync(popupView, parameters.PopupAutoCloseTimeMs,
                        controller.ViewContext, token, popupView.FramePulse, parameters.PopupShowingBehaviour);
                }

                // Rewards are removed only after their popup has been shown. Breaking on
                // cancellation leaves them in the list, but the loop has already exited.
                rewardsRemainToShow.RemoveRange(0, rewardsShowingOnPopup.Length);
            }
        }
    }
}
