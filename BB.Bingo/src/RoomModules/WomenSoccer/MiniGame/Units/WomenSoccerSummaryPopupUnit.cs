/*
 * Shows the women soccer rewards summary popup through the shared rewards summary command. The
 * summary model reference, the popup duration and the reward cap are read from the info provider
 * once, at construction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Commands.RewardsSummaryPopup;
using BB.Bingo.RoomModules.WomenSoccer.Common;
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using BB.Controllers;
using BB.Features.Rewards;
using BB.UI.ShowingBehavior;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Units
{
    internal class WomenSoccerSummaryPopupUnit : IWomenSoccerSummaryPopupUnit
    {
        private readonly IShowRewardsSummaryPopupsCommand _showRewardsSummaryPopupsCommand;
        private readonly IWomenSoccerViewsFactory _womenSoccerViewsFactory;
        private readonly WomenSoccerSummaryModel _summaryModel;
        private readonly int _popupDurationMs;
        private readonly int _popupRewardsMaxAmount;

        public WomenSoccerSummaryPopupUnit(IShowRewardsSummaryPopupsCommand showRewardsSummaryPopupsCommand,
            IWomenSoccerViewsFactory womenSoccerViewsFactory,
            IWomenSoccerInfoProvider womenSoccerInfoProvider)
        {
            _showRewardsSummaryPopupsCommand = showRewardsSummaryPopupsCommand;
            _womenSoccerViewsFactory = womenSoccerViewsFactory;

            _summaryModel = womenSoccerInfoProvider.SummaryModel;
            _popupDurationMs = womenSoccerInfoProvider.DisconnectionPopupsModel.SummaryPopupDurationMs;
            _popupRewardsMaxAmount = womenSoccerInfoProvider.Config.MiniGameSummaryPopupRewardsMaxAmount;
        }

        public Task ShowAsync(ControllerBase controller, CancellationToken token)
        {
            // The highlighted rewards are the milestone rewards to show, followed by the showing
            // rewards of every grand milestone.
            var highlightRewardModels = _summaryModel.ShowingMilestonesRewards;
            highlightRewardModels.AddRange(_summaryModel.GrandMilestoneRewardsModels.SelectMany(x => x.ShowingRewards));

            var showParameters = new ShowRewardsSummaryPopupCommandParameters(_popupRewardsMaxAmount,
                _popupDurationMs,
                ShowingBehaviors.DefaultNoTapOutside,
                true,
                RewardsHandlerSettings.RoomModulesSummaryPopupRewardsHandlerSettings,
                highlightRewardModels,
                _summaryModel.RewardsToDispatch.ToArray());

            // The popup view is passed as a factory delegate, so the command decides when to build
            // it; the same token covers both building the view and running the command.
            return _showRewardsSummaryPopupsCommand.ExecuteAsync(controller, () => _womenSoccerViewsFactory.CreateMiniGameSummaryPopupViewAsync(token), showParameters, token);
        }
    }
}
