/*
 * Creates the views that round summary rewards fly with: double, currency, rank, collection,
 * amount and chef ingredient views. Collection views come in a synchronous try form and an async
 * form wrapped in OperationResult. Chef ingredient views are built asynchronously from a read-only
 * list of reward models and can be cancelled.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.Chef.External.RoomModule.RoundSummary.Views;
using BB.Features.Models.Rewards;
using Core;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common
{
    public interface IRoundSummaryRewardItemsFactory
    {
        IFlyRewardView CreateDoubleRewardView(bool isSmall);

        /// <summary>
        /// When the caller omits subTypeId, it defaults to -1.
        /// </summary>
        IFlyRewardView CreateCurrencyRewardView(RewardType rewardType, int subTypeId = -1);
        
        IFlyRewardView CreateRankRewardView(int place);

        bool TryCreateCollectionRewardView(
            [NotNull] CollectionFlyRewardParameters parameters,
            [CanBeNull] out ICollectionFlyRewardView view);
        
        [NotNull]
        Task<OperationResult<ICollectionFlyRewardView>> CreateCollectionRewardViewAsync(
            [NotNull] CollectionFlyRewardParameters parameters,
            CancellationToken token);
        
        IRewardAmountView CreateRewardAmountView();

        Task<OperationResult<IChefIngredientsView>> CreateChefIngredientRewardViewAsync(
            IReadOnlyList<RewardModel> models,
            CancellationToken cancellationToken);
    }
}
