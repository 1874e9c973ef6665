/*
 * Loads the pre-round gacha badge and fills it from the progress bar model. The badge view is
 * created from the path resolver's badge path. After a successful load, three steps run in order:
 * the egg progress, the optional second reward, and the main reward's text. All three read
 * GachaInfoProvider.ProgressBarModel, which must be set before the call.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Gacha.PreRoundBadge.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomModules.Gacha.Common
{
    internal class GachaViewsFactory : IGachaViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IGachaPathResolver _pathResolver;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IGachaInfoProvider _gachaInfoProvider;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;

        public GachaViewsFactory(ICreateResourceCommand createResourceCommand,
                                 IGachaPathResolver pathResolver,
                                 IRewardViewFactory rewardViewFactory,
                                 IGachaInfoProvider gachaInfoProvider,
                                 IRewardDescriptionTextCreator rewardDescriptionTextCreator)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _rewardViewFactory = rewardViewFactory;
            _gachaInfoProvider = gachaInfoProvider;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
        }

        public async Task<OperationResult<TView>> CreatePreRoundBadgeAsync<TView>(CancellationToken cancellationToken) where TView : IGachaBadgeView
        {
            // The load goes through the resource command with default download settings and the
            // caller's token.
            var operationResult = await _createResourceCommand.ExecuteAsync<TView>(_pathResolver.GetPreRoundBadgeViewPath(), DownloadSettings.Default, cancellationToken);
            // When the load fails or is cancelled, the result is returned untouched and the view
            // is left unfilled.
            if (operationResult.IsCompleted)
            {
                var view = operationResult.Result;
                SetProgressBarValue(view);
                SetAdditionalReward(view);
                SetRewardText(view);
            }

            return operationResult;
        }

        /// <summary>
        /// The eggs are reset first, so a reused view shows no stale state. Then eggs 1 to
        /// ProgressBarValue are activated, so the numbering is 1-based. For example, a value of 3
        /// activates eggs 1, 2 and 3, and a value of 0 activates none.
        /// </summary>
        private void SetProgressBarValue(IGachaBadgeView view)
        {
            view.ResetEggs();
            for (var i = 1; i <= _gachaInfoProvider.ProgressBarModel.ProgressBarValue; ++i)
            {
                view.ActivateEgg(i);
            }
        }

        /// <summary>
        /// The additional reward is the second current big reward. It is null when there is only
        /// one, and then the badge gets no extra reward view. This view is created synchronously,
        /// unlike the asynchronous creation in the mixer.
        /// </summary>
        private void SetAdditionalReward(IGachaBadgeView view)
        {
            var additionalReward = _gachaInfoProvider.ProgressBarModel.AdditionalBigWinReward;
            if (additionalReward != null)
            {
                var additionalRewardView = _rewardViewFactory.Create(additionalReward);
                view.SetAdditionalRewardView(additionalRewardView);
            }
        }

        /// <summary>
        /// The text describes the first current big reward, with its name and amount, through the
        /// description creator.
        /// </summary>
        private void SetRewardText(IGachaBadgeView view)
        {
            var reward = _gachaInfoProvider.ProgressBarModel.BigWinReward;
            var rewardText = _rewardDescriptionTextCreator.Create(reward.Type, GetRewardOptions(reward), TextModes.NameAndAmount);
            view.SetRewardsText(rewardText);
        }

        /// <summary>
        /// Packs the reward's item id and amount into the options that the description creator
        /// expects.
        /// </summary>
        private Options GetRewardOptions(RewardModel rewardModel)
        {
            return new Options
            {
                Id = rewardModel.ItemId,
                Amount = rewardModel.Amount,
                ExpirationTime = rewardModel.Amount
            };
        }
    }
}
