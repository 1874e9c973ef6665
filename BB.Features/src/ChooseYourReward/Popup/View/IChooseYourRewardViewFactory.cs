/*
 * Creates the choose-your-reward views asynchronously, each call taking a cancellation token. It
 * builds the popup from an options model, one reward view per index and model, and the updated
 * index-keyed views after a selection. CreateRewardViewAsync returns the index together with its
 * view so that each view stays paired with its index. CreateUpdatedRewardViewsAsync returns its
 * dictionary directly rather than inside an operation result.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ChooseYourReward.Common;
using BB.Features.Models.Rewards;
using BB.Features.Views.Components;
using Core;

namespace BB.Features.ChooseYourReward.Popup.View
{
    internal interface IChooseYourRewardViewFactory
    {
        Task<IOperationResult<IChooseYourRewardPopupView>> CreatePopupAsync(
            ChooseYourRewardOptionsModel model,
            CancellationToken token
        );

        Task<IOperationResult<(int rewardIndex, RewardViewDescriptionHolder view)>> CreateRewardViewAsync(
            int rewardIndex,
            RewardModel rewardModel,
            CancellationToken token
        );

        Task<Dictionary<int, RewardViewDescriptionHolder>> CreateUpdatedRewardViewsAsync(
            ChooseYourRewardSelectModel selectModel,
            int chosenIndex,
            Dictionary<int, int> revealedRewardsPositions,
            CancellationToken token
        );
    }
}
