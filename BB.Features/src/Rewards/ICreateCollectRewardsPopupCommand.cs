/*
 * Creates a collect-rewards popup from a reward array asynchronously, wrapped in an
 * OperationResult; the second overload adds a minimum number of rewards to show.
 */
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Views;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Rewards
{
    public interface ICreateCollectRewardsPopupCommand
    {
        Task<OperationResult<ICollectRewardsPopup>> ExecuteAsync(RewardModel[] rewards, CancellationToken token);
        Task<OperationResult<ICollectRewardsPopup>> ExecuteAsync(RewardModel[] rewards, int minimumRewardsToShow, CancellationToken token);
    }
}
