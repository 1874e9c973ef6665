/*
 * Declares cancellable asynchronous view creation, with each result wrapped in an OperationResult.
 * One call turns a dictionary of RewardsInfoModel keyed by int into a dictionary of content views
 * keyed by int. The other builds a reward container summary view.
 */
using BB.Assets;
using BB.Bingo.RoomModules.Trivia.Common.Models;
using BB.Bingo.RoomModules.Trivia.RoundSummary.Views;
using Core;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Trivia.Common
{
    internal interface ITriviaViewsFactory
    {
        Task<OperationResult<Dictionary<int, IContentView>>> CreateMilestonesRewardsAsync(Dictionary<int, RewardsInfoModel> milestoneRewards, CancellationToken cancellationToken);

        Task<OperationResult<ITriviaRewardContainerSummaryView>> CreateRewardContainerSummaryViewAsync(CancellationToken cancellationToken);
    }
}
