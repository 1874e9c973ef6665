/*
 * Builds round summary ingredient views: a container view from a whole reward list, and a
 * scrollable view for a single reward.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.External.RoomModule.RoundSummary.Views;
using BB.Features.Models.Rewards;
using Core;

namespace BB.Features.Chef.External.RoomModule.RoundSummary;

public interface IRoundSummaryChefIngredientRewardsFactory
{
    /// <summary>
    /// Each result is wrapped in an OperationResult rather than being returned as a bare view.
    /// </summary>
    Task<OperationResult<IChefIngredientsView>> CreateIngredientsViewAsync(
        IReadOnlyList<RewardModel> rewardModels,
        CancellationToken cancellationToken);

    /// <summary>
    /// cancellationToken defaults to an uncancellable token, so callers may leave it out.
    /// </summary>
    Task<OperationResult<IChefIngredientSummaryView>> CreateScrollableIngredientAsync(
        RewardModel rewardModel, CancellationToken cancellationToken = default);
}
