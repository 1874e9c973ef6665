/*
 * Declares cancellable preloading for one reward or an array of rewards, each call yielding an
 * OperationResult of bool.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using Core;

namespace BB.Features.Rewards
{
    public interface IRewardViewPreloader
    {
        Task<OperationResult<bool>> PreloadAsync(RewardModel reward, CancellationToken token);
        Task<OperationResult<bool>> PreloadManyAsync(RewardModel[] rewards, CancellationToken token);
    }
}
